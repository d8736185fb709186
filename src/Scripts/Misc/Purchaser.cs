using System;
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;

// Deriving the Purchaser class from IStoreListener enables it to receive messages from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
		public delegate void PurchaseCompletionDelegate ();

		public PurchaseCompletionDelegate PurchaseSuccessDelegate;
		public PurchaseCompletionDelegate PurchaseFailDelegate;
		public delegate void RestoreTransactionsDelegate (List<PurchaseEventArgs> purchaseEventArgs);

		public RestoreTransactionsDelegate OnRestoreComplete;

		/// <summary>
		/// Static, so the store connection outlives scene loads and duplicate Purchaser components;
		/// Start skips initialization once it is set.
		/// </summary>
		private static IStoreController m_StoreController;
		// The Unity Purchasing system.
		private static IExtensionProvider m_StoreExtensionProvider;
		// The store-specific Purchasing subsystems.

		public static Purchaser instance;

		// Product identifiers for all products capable of being purchased: "convenience" general identifiers for use with Purchasing, and their store-specific identifier counterparts 
		// for use with and outside of Unity Purchasing. Define store-specific identifiers also on each platform's publisher dashboard (iTunes Connect, Google Play Developer Console, etc.)

		private static string kProductNameBazooka = "bazooka";

		/// <summary>
		/// Id of the purchase in flight. While it is non-null, a success or fail callback is still
		/// owed, and only FinishPurchase clears it.
		/// </summary>
		private string pendingPurchase;
		private bool restoringPurchases;
		/// <summary>
		/// Filled by ProcessPurchase while restoringPurchases is true, then handed to
		/// OnRestoreComplete.
		/// </summary>
		private List<PurchaseEventArgs> restoredPurchases;


		void Awake ()
		{ 

				if (instance != null) {
						Destroy (this);
				} else {
						instance = this;

						DontDestroyOnLoad (this);
				}
		}

		void Start ()
		{
				if (m_StoreController == null) {        
						InitializePurchasing ();  
				}
		}


		public void InitializePurchasing ()
		{
				// If we have already connected to Purchasing ...
				if (IsInitialized ()) {

						return;
				}

				// Create a builder, first passing in a suite of Unity provided stores.
				var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

				// Add a product to sell / restore by way of its identifier, associating the general identifier
				// with its store-specific identifiers.

				builder.AddProduct (kProductNameBazooka, ProductType.NonConsumable);

				//Once initialization is complete, OnInitialized will be called


				// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
				// and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
				UnityPurchasing.Initialize (this, builder);
		}


		private bool IsInitialized ()
		{
				// Only say we are initialized if both the Purchasing references are set.
				return m_StoreController != null && m_StoreExtensionProvider != null;
		}


		public void BuyBazooka (PurchaseCompletionDelegate success, PurchaseCompletionDelegate fail)
		{
				BuyProductID (kProductNameBazooka, success, fail);
		}

		public Product GetProductWithID (string productId)
		{

				Product product = null;

				// Look up the product, referenced by the general Product identifier from the Purchasing system.
				try {
						if (IsInitialized ()) {
								product = m_StoreController.products.WithID (productId);
						} else {
								Debug.Log ("GetProductID FAIL. Not initialized.");
						}
				} catch (Exception e) {
						// Unexpected exception
						Debug.Log ("GetProductID: FAIL. Exception during purchase. " + e);
				}

				return product;
		}

		public string GetBazookaProductPrice ()
		{

				Product product = GetProductWithID (kProductNameBazooka);

				string price = null;

				if (product != null) {

						// Returns null when the store is not initialized or the product is
						// unknown, so callers must handle a missing price.
						price = product.metadata.localizedPriceString;
				}

				return price;
		}

		void BuyProductID (string productId)
		{

				// Set first so that the next ProcessPurchase or OnPurchaseFailed callback is
				// treated as the result of this request.
				pendingPurchase = productId;
				// Buy the product, referenced by the general Product identifier from the Purchasing system.
				try {
						if (IsInitialized ()) {
								// If Purchasing has been initialized ...
								// ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
								Product product = m_StoreController.products.WithID (productId);
								// If the look up found a product for this device's store, OK to purchase ...
								if (product != null && product.availableToPurchase) {
										Debug.Log (string.Format ("Purchasing product asychronously: '{0}'", product.definition.id));
										// ... buy the product, expect a response either through ProcessPurchase or OnPurchaseFailed asynchronously.
										m_StoreController.InitiatePurchase (product);
								}
								// Otherwise ...
								else {
										// ... report the product look-up failure situation.
										Debug.Log ("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
								}
						}
						// Otherwise ...
						else {
								FinishPurchase (false);
								// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or retrying initialization.
								Debug.Log ("BuyProductID FAIL. Not initialized.");
						}
				} catch (Exception e) {
						FinishPurchase (false);
						// ... report the unexpected exception situation.
						Debug.Log ("BuyProductID: FAIL. Exception during purchase. " + e);
				}
		}

		void BuyProductID (string productId, PurchaseCompletionDelegate success, PurchaseCompletionDelegate fail)
		{
				// A new purchase replaces the callbacks of any earlier one still in flight. Only
				// the latest pair is ever invoked.
				PurchaseSuccessDelegate = success;
				PurchaseFailDelegate = fail;

				BuyProductID (productId);
		}


		// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
		// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
		public void RestorePurchases (RestoreTransactionsDelegate callBack)
		{

				restoringPurchases = true;
			
				OnRestoreComplete = callBack;
			
				// A fresh list for each restore, so results from an earlier restore are not
				// carried over.
				restoredPurchases = new List<PurchaseEventArgs> ();

				// If Purchasing has not yet been set up ...
				if (!IsInitialized ()) {
						// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
						Debug.Log ("RestorePurchases FAIL. Not initialized.");
						return;
				}

				// If we are running on an Apple device ... 
				if (Application.platform == RuntimePlatform.IPhonePlayer ||
				    Application.platform == RuntimePlatform.OSXPlayer) {
						// ... begin restoring purchases
						Debug.Log ("RestorePurchases started ...");

						// Fetch the Apple store-specific subsystem.
						var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions> ();
						// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
						// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
						apple.RestoreTransactions ((result) => {
								// The first phase of restoration. If no more responses are received on ProcessPurchase then 
								// no purchases are available to be restored.
								FinishRestoringPurchases ();

								// Runs when the store reports completion. Purchases delivered to
								// ProcessPurchase before this point are already in the list passed
								// to the callback.
								Debug.Log ("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
						});
				} 
				// Otherwise ...
				else {
						// On non-Apple platforms the callback fires at once with whatever the list
						// holds, normally nothing.
						FinishRestoringPurchases ();

						// ... report that restoring purchases is not supported on this platform.
						Debug.Log ("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
				}
		}


		//
		// --- IStoreListener
		//

		public void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{
				// Purchasing has succeeded initializing. Collect our Purchasing references.
				Debug.Log ("OnInitialized: PASS");

				// Overall Purchasing system, configured with products for this application.
				m_StoreController = controller;
				// Store specific subsystem, for accessing device-specific store features.
				m_StoreExtensionProvider = extensions;

				// Resumes a purchase that was requested before the store finished initializing.
				if (pendingPurchase != null) {

						BuyProductID (pendingPurchase);
				}
		}


		public void OnInitializeFailed (InitializationFailureReason error)
		{
				// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
				Debug.Log ("OnInitializeFailed InitializationFailureReason:" + error);

				// With no callbacks set, this only clears pendingPurchase.
				FinishPurchase (false);
		}

		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
		{


				// Any purchase event arriving while a request is pending counts as that request's
				// success, whatever product args names.
				if (pendingPurchase != null) {

						FinishPurchase (true);
				}


				if (restoringPurchases) {

						restoredPurchases.Add (args);
				}

				// Complete tells Unity IAP the transaction is finished and will not be delivered
				// again. Anything granted for it must happen in the success delegate or the
				// restore callback.
				return PurchaseProcessingResult.Complete;
		}


		public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
		{
				// A product purchase attempt did not succeed. Check failureReason for more detail.
				Debug.Log (string.Format ("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));


				if (pendingPurchase != null) {
						FinishPurchase (false);
				}
		}

		void FinishRestoringPurchases ()
		{
				if (OnRestoreComplete != null) {
						OnRestoreComplete (restoredPurchases);
				}
		
				// Cleared after use, so the restore callback fires at most once per restore.
				OnRestoreComplete = null;

				restoringPurchases = false;
		}

		void FinishPurchase (bool success)
		{

				if (success) {

						if (PurchaseSuccessDelegate != null) {
								PurchaseSuccessDelegate ();
						}

				} else {

						if (PurchaseFailDelegate != null) {
								PurchaseFailDelegate ();
						}
				}

				// Cleared after the callbacks run, so each callback fires at most once per
				// purchase.
				pendingPurchase = null;
				PurchaseSuccessDelegate = null;
				PurchaseFailDelegate = null;
		}

}
