/*
 * Keeps one persistent store object that initializes the in-app store with ZCStoreAssets and
 * reacts to its events. The first instance becomes Instance, survives scene loads, subscribes the
 * static handlers and calls SoomlaStore.Initialize once. Any later copy destroys itself. A
 * completed market purchase also grants the no-ads good, which IsShowAds reads.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityEngine;

public class ZCStoreEventHandler : MonoBehaviour
{
	public static ZCStoreEventHandler Instance{
		get {
			return _instance;
		}
	}
	private static ZCStoreEventHandler _instance = null;
	private void Start ()
	{
		// Duplicates leave before subscribing, so the handlers are attached only by the first
		// instance.
		if (_instance == null) {
			
			_instance = this;
			DontDestroyOnLoad (gameObject);
			
		} else {
			
			Destroy (gameObject);
			return;
			
		}
		
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingSupported;
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
		
		// The static flag keeps SoomlaStore.Initialize to a single call.
		if (!isInitialized) {
			SoomlaStore.Initialize (new ZCStoreAssets ());
			isInitialized = true;
		}
	}
	
	private static bool isInitialized = false;
	
	/// <summary>
	/// Gives one no_ads only when the balance is 0, so repeated purchases leave the balance at 1.
	/// </summary>
	private static void AdsHandler ()
	{
		int balance = StoreInventory.GetItemBalance ("no_ads");
		if (balance > 0) {
			return;
		}
		
		StoreInventory.GiveItem ("no_ads", 1);
	}
	
	public static void onSoomlaStoreInitialized ()
	{
		SoomlaStore.StartIabServiceInBg ();
	}
	
	public static void onMarketPurchaseStarted (PurchasableVirtualItem pvi)
	{
	}
	
	/// <summary>
	/// The order is: grant no_ads, then ShopData.PurchaseMoney credits by item id, then the
	/// analytics report.
	/// </summary>
	public static void onMarketPurchase (PurchasableVirtualItem pvi, string payload, Dictionary<string, string> extra)
	{
		string id = pvi.ItemId;
		AdsHandler ();
		ShopData.PurchaseMoney (id);
		AnalyticsEventHandler.Instance.PurchaseComplete (id);
	}
	
	public static void onMarketPurchaseCancelled (PurchasableVirtualItem pvi)
	{
	}
	
	public static void onMarketRefund (PurchasableVirtualItem pvi)
	{
		string id = pvi.ItemId;
		
		// A refund removes one of the refunded item and one no_ads.
		StoreInventory.TakeItem (id, 1);
		StoreInventory.TakeItem ("no_ads", 1);
	}
	
	public static void onBillingSupported ()
	{
	}
	
	public static void onBillingNotSupported ()
	{
	}
	
	public static void onUnexpectedErrorInStore (string message)
	{
	}
	
	/// <summary>
	/// code is a catalogue item id, such as a pack id from ZCStoreAssets.
	/// </summary>
	public void Purchase (string code)
	{
		StoreInventory.BuyItem (code);
	}
	
	public static void onIabServiceStarted ()
	{
		Debug.Log ("Iab Service Started.....");
	}
	
	public static void onIabServiceStopped ()
	{
		Debug.Log ("Iab Sevice Stop.......");
	}

	/// <summary>
	/// Ads show until the player holds at least one no_ads.
	/// </summary>
	public bool IsShowAds ()
	{
		int balance = StoreInventory.GetItemBalance ("no_ads");
		if (balance > 0) {
			return false;
		}
		
		return true;
	}
}
