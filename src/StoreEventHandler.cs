/*
 * Grants purchases made through the Soomla store. The constructor subscribes to the static
 * purchase and balance events, and EventsListener removes those subscriptions on destroy. When a
 * Game is on the main camera, a purchase closes the open popup, shows a reward popup, grants the
 * goods, refreshes gold and saves; without a Game the goods are granted silently.
 */
using UnityEngine;
using Soomla.Store;
using System.Collections.Generic;

public class StoreEventHandler {
	/// <summary>
	/// Each new instance adds its own subscriptions, so every live instance handles every event.
	/// </summary>
	public StoreEventHandler() {
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
	}
		
	/// <summary>
	/// Ignores its arguments and only refreshes the gold display, if a Game exists.
	/// </summary>
	public void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded) {
		Game gameRef = Camera.main.GetComponent<Game>();
		if(gameRef != null) {
			gameRef.updateGold();
		}
	}	

	/// <summary>
	/// The purchase token and the dictionary are not read.
	/// </summary>
	public void onMarketPurchase (PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> pJesaisPas) {
		Game gameRef = Camera.main.GetComponent<Game>();
		if(gameRef != null) {
			// The popup is closed through its Popup component before Game.closePopup, and only
			// when the current popup has one.
			if(gameRef.currentPopup != null && gameRef.currentPopup.GetComponent<Popup>() != null) {
				gameRef.currentPopup.GetComponent<Popup>().close();
				gameRef.closePopup();
			}
			// An ID matching none of the branches grants nothing but still refreshes gold and
			// saves.
			if(pvi.ItemId == PuzzleForgeStoreAssets.NO_ADDS_PRODUCT_ID) {
				PlayerInfo.Instance.disableAds();
				gameRef.displayPopupRewardGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PREMIUM,LanguageManager.Instance.getString("premium_version"));
				PlayerInfo.Instance.addGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PREMIUM);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.GOLD_PACK_1_PRODUCT_ID) {
				gameRef.displayPopupRewardGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_1,LanguageManager.Instance.getString("purchase_complete"));
				PlayerInfo.Instance.addGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_1);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.GOLD_PACK_2_PRODUCT_ID) {
				gameRef.displayPopupRewardGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_2,LanguageManager.Instance.getString("purchase_complete"));
				PlayerInfo.Instance.addGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_2);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.GOLD_PACK_3_PRODUCT_ID) {
				gameRef.displayPopupRewardGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_3,LanguageManager.Instance.getString("purchase_complete"));
				PlayerInfo.Instance.addGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_3);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.STONE_PACK_1_PRODUCT_ID) {
				gameRef.displayPopupRewardStoneComp(PuzzleForgeStoreAssets.STONE_NUMBER_PACK_1,LanguageManager.Instance.getString("purchase_complete"));
				gameRef.addSkillGem(PuzzleForgeStoreAssets.STONE_NUMBER_PACK_1);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.STONE_PACK_2_PRODUCT_ID) {
				gameRef.displayPopupRewardStoneComp(PuzzleForgeStoreAssets.STONE_NUMBER_PACK_2,LanguageManager.Instance.getString("purchase_complete"));
				gameRef.addSkillGem(PuzzleForgeStoreAssets.STONE_NUMBER_PACK_2);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.STONE_PACK_3_PRODUCT_ID) {
				gameRef.displayPopupRewardStoneComp(PuzzleForgeStoreAssets.STONE_NUMBER_PACK_3,LanguageManager.Instance.getString("purchase_complete"));
				gameRef.addSkillGem(PuzzleForgeStoreAssets.STONE_NUMBER_PACK_3);
			}
			// saveGame(true) stores the new totals in this branch only; the no-Game branch changes
			// PlayerInfo and Blacksmith without saving here.
			gameRef.updateGold();
			gameRef.saveGame(true);
		} else {
			// Without a Game, the same amounts go straight to PlayerInfo and Blacksmith with no
			// popup.
			if(pvi.ItemId == PuzzleForgeStoreAssets.NO_ADDS_PRODUCT_ID) {
				PlayerInfo.Instance.disableAds();
				PlayerInfo.Instance.addGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PREMIUM);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.GOLD_PACK_1_PRODUCT_ID) {
				PlayerInfo.Instance.addGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_1);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.GOLD_PACK_2_PRODUCT_ID) {
				PlayerInfo.Instance.addGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_2);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.GOLD_PACK_3_PRODUCT_ID) {
				PlayerInfo.Instance.addGold(PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_3);
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.STONE_PACK_1_PRODUCT_ID) {
				// Stones are added to Blacksmith's stored count and cast to short, e.g. 3 gems
				// plus STONE_NUMBER_PACK_2 (6) gives 9.
				Blacksmith.Instance.setSkillGemNumber((short)(Blacksmith.Instance.getSkillGemNumber() + PuzzleForgeStoreAssets.STONE_NUMBER_PACK_1));
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.STONE_PACK_2_PRODUCT_ID) {
				Blacksmith.Instance.setSkillGemNumber((short)(Blacksmith.Instance.getSkillGemNumber() + PuzzleForgeStoreAssets.STONE_NUMBER_PACK_2));
			} else if(pvi.ItemId == PuzzleForgeStoreAssets.STONE_PACK_3_PRODUCT_ID) {
				Blacksmith.Instance.setSkillGemNumber((short)(Blacksmith.Instance.getSkillGemNumber() + PuzzleForgeStoreAssets.STONE_NUMBER_PACK_3));
			}
		}
	}
}
