/*
 * Caches the Soomla store item lists and the player's balances in static fields, so other code can
 * read gold, goods counts and the ad flag without querying the store each time. Init must run
 * first: it fills the lists and then calls UpdateBalances.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;

public class LocalStoreInfo
{

	// currency data
	public static int goldBalance = 0;

	// goods data
	public static Dictionary<string, int> GoodsBalances = new Dictionary<string, int>();

	public static List<VirtualCurrency> VirtualCurrencies = null;
	public static List<VirtualGood> VirtualGoods = null;
	public static List<VirtualCurrencyPack> VirtualCurrencyPacks = null;

    public static bool shouldDisplayAds = true;

	public static void UpdateBalances () {

		goldBalance = StoreInventory.GetItemBalance ("currency_gold");

		// VirtualGoods is null until Init has run, and iterating null throws; the indexer
		// overwrites existing keys, so repeated updates do not fail.
		foreach (var virtualGood in VirtualGoods) {
			GoodsBalances[virtualGood.ItemId] = StoreInventory.GetItemBalance(virtualGood.ItemId);
		}

        // Ads stay on until the player owns at least one NO_ADDS item.
        shouldDisplayAds = StoreInventory.GetItemBalance(PuzzleForgeStoreAssets.NO_ADDS.ID) < 1;
	}

    public static void Init()
    {
        // Let's cache our virtual item lists
        VirtualCurrencies = StoreInfo.Currencies;
        VirtualGoods = StoreInfo.Goods;
        VirtualCurrencyPacks = StoreInfo.CurrencyPacks;

        UpdateBalances();
    }
    public static bool ShouldDisplayAds()
    {
        return shouldDisplayAds;
    }
}
