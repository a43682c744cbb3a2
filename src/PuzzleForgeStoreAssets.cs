/*
 * Defines the in-app catalog for the Soomla store: one gold currency, three gold packs bought with
 * real money, three stone packs as single-use goods, a lifetime no-ads good and one category, all
 * returned through the IStoreAssets getters. The public IDs and amounts are shared with
 * StoreEventHandler, which grants the items when a purchase completes.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class PuzzleForgeStoreAssets : IStoreAssets {
	/// <summary>
	/// GOLD_CURRENCY and the gold packs repeat this same literal, so changing it means changing
	/// them all.
	/// </summary>
	public const string GOLD_CURRENCY_ITEM_ID							= "currency_gold";
	public const string STONE_CURRENCY_ITEM_ID							= "currency_stone";
	/// <summary>
	/// Each ID serves as both the item ID and the market product ID below, and StoreEventHandler
	/// matches purchased item IDs against them.
	/// </summary>
	public const string GOLD_PACK_1_PRODUCT_ID						= "com.calralor.puzzleforge2.coins1";
	public const string GOLD_PACK_2_PRODUCT_ID						= "com.calralor.puzzleforge2.coins2";
	public const string GOLD_PACK_3_PRODUCT_ID						= "com.calralor.puzzleforge2.coins3";
	public const string STONE_PACK_1_PRODUCT_ID						= "com.calralor.puzzleforge2.stone1";
	public const string STONE_PACK_2_PRODUCT_ID						= "com.calralor.puzzleforge2.stone2";
	public const string STONE_PACK_3_PRODUCT_ID						= "com.calralor.puzzleforge2.stone3";
	public const string NO_ADDS_PRODUCT_ID							= "com.calralor.puzzleforge2.no_ads";
	/// <summary>
	/// Amounts granted per purchase; gold packs also pass their count to VirtualCurrencyPack, while
	/// stone counts appear only here and in StoreEventHandler.
	/// </summary>
	public const int GOLD_NUMBER_PACK_1								= 1000;
	public const int GOLD_NUMBER_PACK_2								= 5000;
	public const int GOLD_NUMBER_PACK_3								= 50000;
	/// <summary>
	/// Bonus gold given with the no-ads purchase.
	/// </summary>
	public const int GOLD_NUMBER_PREMIUM							= 1000;	
	public const int STONE_NUMBER_PACK_1							= 1;
	public const int STONE_NUMBER_PACK_2							= 6;
	public const int STONE_NUMBER_PACK_3							= 30;
	
	/// <summary>
	/// All seven market product IDs in one array.
	/// </summary>
	public static string[] PRODUCTS_ID = new string[]
	{
		GOLD_PACK_1_PRODUCT_ID,GOLD_PACK_2_PRODUCT_ID,GOLD_PACK_3_PRODUCT_ID,STONE_PACK_1_PRODUCT_ID,
		STONE_PACK_2_PRODUCT_ID,STONE_PACK_3_PRODUCT_ID,NO_ADDS_PRODUCT_ID
	};
	
	/**
       Currencies
     */
	public static VirtualCurrency GOLD_CURRENCY = new VirtualCurrency(
		"Gold",
		string.Empty,
		"currency_gold"
		);
	
	/**
	 * Virtual Currency Packs - represent masses of currencies that the player can purchase with real
	 *    money.
     */
	public static VirtualCurrencyPack GOLD_PACK_1 = new VirtualCurrencyPack(
		"1000 Gold",                          // name
		"Get 1000 Gold!",                          // description
		GOLD_PACK_1_PRODUCT_ID,                         // item id
		GOLD_NUMBER_PACK_1,                           // number of currencies in the pack
		"currency_gold",                              // the currency associated with this pack
		new PurchaseWithMarket(GOLD_PACK_1_PRODUCT_ID, 0.99)
		);
	
	public static VirtualCurrencyPack GOLD_PACK_2 = new VirtualCurrencyPack(
		"5000 Gold",
		"Get 5000 Gold!",
		GOLD_PACK_2_PRODUCT_ID,
		GOLD_NUMBER_PACK_2,
		"currency_gold",
		new PurchaseWithMarket(GOLD_PACK_2_PRODUCT_ID, 3.99)
		);
	
	public static VirtualCurrencyPack GOLD_PACK_3 = new VirtualCurrencyPack(
		"10000 Gold",
		"Get 100000 Gold!",
		GOLD_PACK_3_PRODUCT_ID,
		GOLD_NUMBER_PACK_3,
		"currency_gold",
		new PurchaseWithMarket(GOLD_PACK_3_PRODUCT_ID, 5.99)
		);

	/**
	 * stone Item : A single use product 
     */
	public static VirtualGood STONE_PACK_1 = new SingleUseVG(
		"1 Wisdom Stone",			   				// name
		"Customers buy a double portion on each purchase of this cake",// description
		STONE_PACK_1_PRODUCT_ID,		   			// item id
		new PurchaseWithMarket(STONE_PACK_1_PRODUCT_ID, 0.99)
		);
	
	public static VirtualGood STONE_PACK_2 = new SingleUseVG(
		"6 Wisdom Stone",			   				// name
		"Customers buy a double portion on each purchase of this cake",// description
		STONE_PACK_2_PRODUCT_ID,		   			// item id
		new PurchaseWithMarket(STONE_PACK_2_PRODUCT_ID, 5.99)
		);
	
	public static VirtualGood STONE_PACK_3 = new SingleUseVG(
		"30 Wisdom Stones",			   				// name
		"Customers buy a double portion on each purchase of this cake",// description
		STONE_PACK_3_PRODUCT_ID,		   			// item id
		new PurchaseWithMarket(STONE_PACK_3_PRODUCT_ID, 15.99)
		);

	/// <summary>
	/// A LifetimeVG backed by a NONCONSUMABLE market item, so it stays owned rather than being used
	/// up like the stone packs.
	/// </summary>
	public static VirtualGood NO_ADDS = new LifetimeVG(
		"No Ads", 						// name
		"Test purchase of MANAGED item.", 	// description
		NO_ADDS_PRODUCT_ID, 						// product id
		new PurchaseWithMarket(new MarketItem(NO_ADDS_PRODUCT_ID,MarketItem.Consumable.NONCONSUMABLE, 2.99))	// the way this virtual good is purchased
		);
	
	/** Virtual Categories **/
	public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
		"General", new List<string>(new string[]{STONE_PACK_1_PRODUCT_ID,STONE_PACK_2_PRODUCT_ID,STONE_PACK_3_PRODUCT_ID,NO_ADDS_PRODUCT_ID})
		);
		
	// Our store's version.
	public int GetVersion() {
		return 0;
	}
		
	public VirtualCurrency[] GetCurrencies() {
		// Only one currency; stones are sold as goods, not as a currency.
		return new VirtualCurrency[]{GOLD_CURRENCY};
	}
	
	public VirtualGood[] GetGoods() {
		// Goods hold the no-ads item and the stone packs; gold packs come separately from
		// GetCurrencyPacks.
		return new VirtualGood[]{NO_ADDS,STONE_PACK_1,STONE_PACK_2,STONE_PACK_3
		};
	}

	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{GOLD_PACK_1,GOLD_PACK_2,GOLD_PACK_3};
	}
	
	public VirtualCategory[] GetCategories() {
		// The only category; it groups the stone packs and no-ads, not the gold packs.
		return new VirtualCategory[]{GENERAL_CATEGORY};
	}
}
