/*
 * Connects the Unibill purchasing library to the game. It starts Unibill, subscribes to its events
 * while enabled, and turns completed purchases into either a premium account or extra stars. The
 * purchased id is matched against the PurchaseItems list set in the inspector. Listeners on
 * OnReceivePurchaseState are told about completed, cancelled and failed purchases.
 */
using UnityEngine;
using System;

namespace VELVADOR
{
	[Serializable]
	public class PurchaseItem
	{
		/// <summary>
		/// Compared with the purchased item's Id in onPurchased.
		/// </summary>
		public string ID;
		public string Name;
		public int AmountToAdd;
		/// <summary>
		/// When true, a purchase sets the premium account flag and AmountToAdd is ignored.
		/// </summary>
		public bool AdBuyout;
	}
	
	public class UnibillerManager : MonoBehaviour 
	{
		public bool DEBUG = false;
		
		public PurchaseItem[] PurchaseItems;
		
		public delegate void PurchaseState (bool succes, string id);
		public event PurchaseState OnReceivePurchaseState;
		
		void Awake ()
		{
			if (Resources.Load("unibillInventory.json") == null) 
			{
				if (DEBUG == true)
					Debug.LogError("You must define your purchasable inventory within the inventory editor!");
				
				// Unity does not call Start on an inactive object, so Unibiller.Initialise is not
				// reached without the inventory resource.
				gameObject.SetActive(false);
				return;
			}
		}
		
		// Use this for initialization
		void Start () 
		{
			Unibiller.Initialise ();
		}
		
		#region Events
		void OnEnable ()
		{
			// Subscribe to any events you are interested in.
			Unibiller.onBillerReady += onBillerReady;
			Unibiller.onTransactionsRestored += onTransactionsRestored;
			Unibiller.onPurchaseCancelled += onCancelled;
			Unibiller.onPurchaseFailed += onFailed;
			Unibiller.onPurchaseCompleteEvent += onPurchased;
		}
		
		void OnDisable ()
		{
			// Ensure we have unsubscribed from all events.
			Unibiller.onBillerReady -= onBillerReady;
			// These unsubscriptions match the subscriptions in OnEnable one for one, so the
			// handlers are not left attached to Unibiller's events.
			Unibiller.onTransactionsRestored -= onTransactionsRestored;
			Unibiller.onPurchaseCancelled -= onCancelled;
			Unibiller.onPurchaseFailed -= onFailed;
			Unibiller.onPurchaseCompleteEvent -= onPurchased;
		}
		#endregion	
		
		#region Event Handler
		private void onBillerReady(UnibillState state)
		{
			if (DEBUG == true)
				Debug.Log("onBillerReady: " + state);
		}
		
		private void onTransactionsRestored(bool succes)
		{
			if (DEBUG == true)
				Debug.Log("Transactions restored");
		}
		
		private void onPurchased(PurchaseEvent e)
		{
			if (DEBUG == true)
			{
				Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
				Debug.Log (string.Format("{0} has now been purchaed {1} times.", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem)));
			}

			// The whole list is scanned with no break. Each entry whose ID matches is applied, and
			// each match raises the event again.
			for (int i = 0; i < PurchaseItems.Length; i++)
			{
				// Check for matching IDs!
				if (PurchaseItems[i].ID == e.PurchasedItem.Id)
				{
					if (PurchaseItems[i].AdBuyout == true)
					{
						GameManager.GetInstance().PremiumAccount = true;	
					}
					else
					{
						// This goes through the PlayerPrefs-backed property, so the new star total
						// is saved at once.
						StarManager.GetInstance().Stars += PurchaseItems[i].AmountToAdd;
					}
					if (OnReceivePurchaseState != null)
						OnReceivePurchaseState(true, e.PurchasedItem.Id);
				}
			}
		}
		
		private void onCancelled(PurchasableItem item)
		{
			if (DEBUG == true)
			{
				Debug.Log("Purchase cancelled: " + item.Id);	
			}	
		
			// Only the item id is passed to listeners; no stars or premium state are changed here.
			if (OnReceivePurchaseState != null)
				OnReceivePurchaseState(true, item.Id);
		}
		
		private void onFailed(PurchasableItem item)
		{
			if (DEBUG == true)
			{
				Debug.Log("Purchase failed: " + item.Id);	
			}
			
			if (OnReceivePurchaseState != null)
				OnReceivePurchaseState(true, item.Id);
		}
		#endregion
	}
}
