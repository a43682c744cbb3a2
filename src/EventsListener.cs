using UnityEngine;
using Soomla.Store;

public class EventsListener : MonoBehaviour {
	public StoreEventHandler handlerStore;
	// Use this for initialization
	void Start () {							
		// Created in Start, not the constructor, so Soomla events are hooked once the scene object
		// exists.
		handlerStore = new StoreEventHandler();
	}

	void OnDestroy () {
		StoreEvents.OnMarketPurchase -= handlerStore.onMarketPurchase;
		StoreEvents.OnCurrencyBalanceChanged -= handlerStore.OnCurrencyBalanceChanged;
	}
		
	// Update is called once per frame
	void Update () {
		
	}
}
