/*
 * Sets up in-app purchasing when the component wakes. When Status is 4, TWM_IAP fills
 * dictItemPrice and handles payments. Otherwise it registers consumable products from
 * IAPItemListDataManager for the chosen stores, builds a receipt validator and starts Unity
 * Purchasing with itself as listener. OnInitialized then stores the controller and records a
 * localized price for each registered product. DoIapPurchase keeps one callback, which
 * ProcessPurchase or OnPurchaseFailed later invokes; purchaseCount limits retries. DoIapPurchase
 * needs OnInitialized to have run first, because it reads storeController without a null check.
 */
namespace Leaf.IAP
{
	using UnityEngine;
	using UnityEngine.Purchasing;
	using UnityEngine.Purchasing.Security;
	using System;
	using System.Collections.Generic;
	using EvtaRio.Library;
	using Leaf.Data;
	
	public class IAPLoader : MonoBehaviour, IStoreListener 
	{
		public static IAPLoader Instance;
		/// <summary>
		/// Awake reads Status only once, so it must be set before this component wakes.
		/// </summary>
		public static int Status = 1; //1:Google 2:Apple 3:Google+Apple 4:TaiwanMobile
		/// <summary>
		/// Maps a product ID to its display price. Add throws if an ID arrives twice.
		/// </summary>
		public Dictionary<string, string> dictItemPrice = new Dictionary<string, string>();
		private CrossPlatformValidator validator;
		private IStoreController storeController;
		private IExtensionProvider extensionProvider;
		
		private TWM_IAP TWM_IAP = new TWM_IAP();
		
		/// <summary>
		/// Counts failed attempts for the current purchase. DoIapPurchase resets it.
		/// </summary>
		private int purchaseCount;
		/// <summary>
		/// Only one purchase callback is held at a time, so a new DoIapPurchase replaces the
		/// previous one.
		/// </summary>
		private Action<bool> callback;
		
		void Awake()
		{
			Instance = this;
			
			if(Status == 4){
				TWM_IAP.Init(ref dictItemPrice);
				return;
			}
			
			var module = StandardPurchasingModule.Instance();
			var builder = ConfigurationBuilder.Instance(module);
		
			//-加入官方IAP-//
			foreach(IAPItemListData iapItemData in IAPItemListDataManager.Instance.ToArray())
			{
				// Store-specific items register only when their ShopType equals Status. Items with
				// any other type, except 4, register for both stores when Status is 1 or 3.
				// Example: with Status 3, an item of ShopType 1 fails the first three tests and is
				// registered under both the Apple and Google IDs. With Status 2, the same item
				// matches no branch and is not registered.
				if(iapItemData.ShopType == 1 && iapItemData.ShopType == Status)
				{
					builder.AddProduct(iapItemData.ID, ProductType.Consumable, new IDs{{iapItemData.ID, GooglePlay.Name}});
				}
				else if(iapItemData.ShopType == 2 && iapItemData.ShopType == Status)
				{
					builder.AddProduct(iapItemData.ID, ProductType.Consumable, new IDs{{iapItemData.ID, AppleAppStore.Name}});
				}
				else if(iapItemData.ShopType == 4)
				{
					continue;
				}
				else if(Status == 1 || Status == 3)
				{
					builder.AddProduct(iapItemData.ID, ProductType.Consumable, new IDs{{iapItemData.ID, AppleAppStore.Name}, {iapItemData.ID, GooglePlay.Name}});
				}
			}
			
			// ProcessPurchase uses this validator to check receipts against the store tangle data
			// and the app identifier.
			validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
			
			// Initialization completes asynchronously and reports back through OnInitialized or
			// OnInitializeFailed.
			UnityPurchasing.Initialize(this, builder);
		}
		
		//IStoreListener-//
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			storeController = controller;
			extensionProvider = extensions;
			
			var apple = extensions.GetExtension<IAppleExtensions>();
			apple.RegisterPurchaseDeferredListener(OnDeferred);
			
			// Uses the same filter as Awake so that every registered product gets a price. If the
			// two filters drifted apart, WithID in AddItemPrice could return null.
			foreach(IAPItemListData iapItemData in IAPItemListDataManager.Instance.ToArray())
			{
				if(iapItemData.ShopType == 1 && iapItemData.ShopType == Status)
				{
					AddItemPrice(iapItemData.ID);
				}
				else if(iapItemData.ShopType == 2 && iapItemData.ShopType == Status)
				{
					AddItemPrice(iapItemData.ID);
				}
				else if(iapItemData.ShopType == 4)
				{
					continue;
				}
				else if(Status == 1 || Status == 3)
				{
					AddItemPrice(iapItemData.ID);
				}
			}
		}
		
		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.Log("Billing failed to initialize!");
			switch (error)
			{
			case InitializationFailureReason.AppNotKnown:
				Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
				break;
			case InitializationFailureReason.PurchasingUnavailable:
				Debug.Log("Billing disabled!");
				break;
			case InitializationFailureReason.NoProductsAvailable:
				Debug.Log("No products available for purchase!");
				break;
			}
		}

		public void DoIapPurchase(string IAPID, System.Action<bool> callback)
		{
			if(Status == 4)
			{
				TWM_IAP.callback = callback;
				TWM_IAP.Pay(IAPID);

				return;
			}
			
			purchaseCount = 0;
			
			// WithID returns null when the ID was not registered in Awake, and that case reports
			// false below.
			var product = storeController.products.WithID(IAPID);
			
			this.callback = callback;

			if(product != null && product.availableToPurchase)
			{
				storeController.InitiatePurchase(product);
			}
			else
			{
				callback(false);
			}
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
		{
			try
			{
				// Validate throws IAPSecurityException when a receipt fails validation, which
				// sends control to the catch block.
				var result = validator.Validate(e.purchasedProduct.receipt);
				
				foreach (IPurchaseReceipt productReceipt in result){
					
					AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
					GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
					
					// The callback fires once for each Apple or Google receipt in the result.
					if(apple != null || google != null)
					{
						if(callback != null)callback.Invoke(true);
					}
				}

				// Complete tells Unity Purchasing that the transaction is finished, so it is not
				// delivered again.
				return PurchaseProcessingResult.Complete;
			}
			catch (IAPSecurityException)
			{
				Debug.Log("Invalid receipt, not unlocking content");
				
				if(callback != null)callback.Invoke(false);
				
				// Invalid receipts are also marked Complete, so they are not redelivered.
				return PurchaseProcessingResult.Complete;
			}
		}
		
		public void RestorePurchases()
		{
			// If Purchasing has not yet been set up ...
			if (extensionProvider == null)
			{
				return;
			}
		
			// iOS and MacOSX
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
			{
				Debug.Log("RestorePurchases started ...");
				
				var apple = extensionProvider.GetExtension<IAppleExtensions>();
				
				// Restored transactions are delivered through ProcessPurchase. This lambda only
				// logs the overall result.
				apple.RestoreTransactions((result) => 
					{
						Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
					});
				
			} else {
				
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}

		private void AddItemPrice(string itemName)
		{
			var product = storeController.products.WithID(itemName);

			string price = product.metadata.localizedPriceString;

			// Throws ArgumentException if itemName is already a key, for example if OnInitialized
			// runs twice.
			dictItemPrice.Add(itemName, price);
		}

		private void OnDeferred(Product item) {}
		
		public void OnPurchaseFailed(Product item, PurchaseFailureReason p)
		{
			purchaseCount ++;
 			
 			// Purchases that fail with Unknown are retried. Example: the first failure makes the
 			// count 1 and retries, the fifth makes it 5 and retries, and the sixth makes it 6 and
 			// reports false. That gives six attempts at most.
 			if(p == PurchaseFailureReason.Unknown && purchaseCount <= 5)
 			{
 				storeController.InitiatePurchase(item);
 			}
			else
			{
				if(callback != null)callback.Invoke(false);
			}
		}
	}
}
