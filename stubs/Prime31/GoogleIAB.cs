// Stand-in for Prime31 Google In-App Billing (Prime31.GoogleIAB, GoogleIABManager, GoogleSkuInfo, GooglePurchase): billing is not available here and nothing is ever paid; answers arrive on the next frame.
using System;
using System.Collections.Generic;
using StandIns;

namespace Prime31
{
	public class GoogleSkuInfo
	{
		public string productId { get; set; }

		public string price { get; set; }

		public string priceCurrencyCode { get; set; }

		public override string ToString()
		{
			return string.Format("<GoogleSkuInfo> productId: {0}, price: {1} {2}", productId, price, priceCurrencyCode);
		}
	}

	public class GooglePurchase
	{
		public string productId { get; set; }

		public override string ToString()
		{
			return string.Format("<GooglePurchase> productId: {0}", productId);
		}
	}

	/// <summary>
	/// Billing calls. init answers billingNotSupportedEvent, purchaseProduct answers purchaseFailedEvent,
	/// queryInventory answers queryInventoryFailedEvent. consumeProduct consumes only what a test
	/// reported bought through GoogleIABManager.RaisePurchaseSucceeded, else consumePurchaseFailedEvent.
	/// </summary>
	public static class GoogleIAB
	{
		public const string NotAvailable = "billing not available here";

		/// <summary>
		/// The billing response code Google gives when billing is unavailable.
		/// </summary>
		public const int BillingUnavailableResponse = 3;

		public static void init(string publicKey)
		{
			NextFrameCallbacks.Post(delegate
			{
				GoogleIABManager.OnBillingNotSupported(NotAvailable);
			});
		}

		public static void queryInventory(string[] skus)
		{
			NextFrameCallbacks.Post(delegate
			{
				GoogleIABManager.OnQueryInventoryFailed(NotAvailable);
			});
		}

		public static void purchaseProduct(string sku)
		{
			purchaseProduct(sku, string.Empty);
		}

		public static void purchaseProduct(string sku, string developerPayload)
		{
			NextFrameCallbacks.Post(delegate
			{
				GoogleIABManager.OnPurchaseFailed(NotAvailable, BillingUnavailableResponse);
			});
		}

		public static void consumeProduct(string sku)
		{
			NextFrameCallbacks.Post(delegate
			{
				var purchase = GoogleIABManager.TakeOwned(sku);
				if (purchase != null)
					GoogleIABManager.OnConsumePurchaseSucceeded(purchase);
				else
					GoogleIABManager.OnConsumePurchaseFailed("product " + sku + " is not owned");
			});
		}
	}

	/// <summary>
	/// Billing events. The Raise* methods are for tests only: nothing in the product calls them.
	/// </summary>
	public static class GoogleIABManager
	{
		private static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

		public static event Action billingSupportedEvent;

		public static event Action<string> billingNotSupportedEvent;

		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;

		public static event Action<string> queryInventoryFailedEvent;

		public static event Action<GooglePurchase> purchaseSucceededEvent;

		public static event Action<string, int> purchaseFailedEvent;

		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;

		public static event Action<string> consumePurchaseFailedEvent;

		/// <summary>Test only: reports billing as supported.</summary>
		public static void RaiseBillingSupported()
		{
			if (billingSupportedEvent != null)
				billingSupportedEvent();
		}

		/// <summary>Test only: reports an inventory (owned purchases and product details).</summary>
		public static void RaiseQueryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
		{
			if (queryInventorySucceededEvent != null)
				queryInventorySucceededEvent(purchases, skus);
		}

		/// <summary>Test only: reports a purchase as paid; the product is then owned until consumed.</summary>
		public static void RaisePurchaseSucceeded(GooglePurchase purchase)
		{
			if (purchase != null)
				owned.Add(purchase);

			if (purchaseSucceededEvent != null)
				purchaseSucceededEvent(purchase);
		}

		internal static GooglePurchase TakeOwned(string sku)
		{
			var purchase = owned.Find(p => p.productId == sku);
			if (purchase != null)
				owned.Remove(purchase);
			return purchase;
		}

		internal static void OnBillingNotSupported(string error)
		{
			if (billingNotSupportedEvent != null)
				billingNotSupportedEvent(error);
		}

		internal static void OnQueryInventoryFailed(string error)
		{
			if (queryInventoryFailedEvent != null)
				queryInventoryFailedEvent(error);
		}

		internal static void OnPurchaseFailed(string error, int response)
		{
			if (purchaseFailedEvent != null)
				purchaseFailedEvent(error, response);
		}

		internal static void OnConsumePurchaseSucceeded(GooglePurchase purchase)
		{
			if (consumePurchaseSucceededEvent != null)
				consumePurchaseSucceededEvent(purchase);
		}

		internal static void OnConsumePurchaseFailed(string error)
		{
			if (consumePurchaseFailedEvent != null)
				consumePurchaseFailedEvent(error);
		}
	}
}
