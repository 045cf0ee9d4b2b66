/*
 * Wraps the Prime31 Google billing plugin behind static events for purchase, inventory and failure
 * outcomes. One second after Awake it subscribes to the plugin callbacks and either initialises
 * billing or, when billing is already known to be supported, may fetch the product inventory; the
 * billing-supported callback also fetches it. The static product and owned-purchase lists are
 * refilled by each successful inventory query and read by the price lookups. A purchase of a
 * product not yet listed starts an inventory query, and the pending product id is replayed when
 * that query succeeds. Only one purchase is tracked at a time, through
 * purchaseProcessingForProduct.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class InAppPurchasesManager : SingletonMonoBehaviour<InAppPurchasesManager> {

	#region Events

	public static event Action OnPurchaseBegin;
	public static event Action OnPurchaseEnd;
	/// <summary>
	/// Raised when billing is unavailable, when a purchase fails, when an inventory query fails
	/// while a purchase is pending, or when a deferred purchase cannot be replayed.
	/// </summary>
	public static event Action OnCantDoneOperation;

	/// <summary>
	/// On purchase successful. Param = ProductId
	/// </summary>
	public static event Action<string> OnPurchaseSuccessful;

	/// <summary>
	/// On purchase product canceled. Param = ProductId
	/// </summary>
	public static event Action<string> OnPurchaseCanceled;

	/// <summary>
	/// On purchase failed. Param = ProductId
	/// </summary>
	public static event Action<string> OnPurchaseFailed;

	/// <summary>
	/// On restore purchases successful.
	/// </summary>
	public static event Action OnRestorePurchasesSuccessful;

	/// <summary>
	/// On restore purchases failed.
	/// </summary>
	public static event Action OnRestorePurchasesFailed;

	/// <summary>
	/// The success event fires at the end of each successful inventory query, after any deferred
	/// purchase replay; the failure event fires from the query failure callback.
	/// </summary>
	public static event Action OnProductListUpdateSuccessful;
	public static event Action OnProductListUpdateFailed;

	#endregion

	#region Values

	private const float TIMEOUT_FOR_PURCHASE = 30.0f;
	private const float TIMEOUT_FOR_RESTORE = 30.0f;

	/// <summary>
	/// Product id of the purchase in flight, or null when there is none; it also marks a purchase
	/// waiting for an inventory query to finish, which QueryInventorySucceeded then replays.
	/// </summary>
	private string purchaseProcessingForProduct = null;
	/// <summary>
	/// Keeps at most one inventory query outstanding; both query callbacks clear it.
	/// </summary>
	private bool requestProcessingForProductList = false;
	private bool restoreProcessingForCompletedTransactions = false;

	[SerializeField]
	private string[] iOSProductIds;

	[SerializeField]
	private string[] androidProductIds;
	/// <summary>
	/// Public key handed to GoogleIAB.init when billing has not been initialised yet.
	/// </summary>
	[TextArea( 2, 10 )]
	[SerializeField]
	private string androidBillingPiblicKey;

	#endregion

	#region Properties

	public bool IsPurchaseProcessing {
		get {
			return !purchaseProcessingForProduct.IsNullOrEmpty();
		}
	}

	#endregion
	

	protected override void Awake() {
		base.Awake();

		// Initialisation runs one second later from a coroutine, not directly in Awake.
		StartCoroutine( WaitAndInit( 1.0f ) );
	}
			
	/// <summary>
	/// Static, so both lists outlive any single instance and are shared by all of them. Only a
	/// successful inventory query replaces them; a successful purchase also appends to
	/// purchaseList.
	/// </summary>
	private static readonly List<Prime31.GoogleSkuInfo> productList = new List<Prime31.GoogleSkuInfo>();
	private static readonly List<Prime31.GooglePurchase> purchaseList = new List<Prime31.GooglePurchase>();

	private enum AndroidBillingSupportedType {
		NotInit,
		Yes,
		No
	}

	/// <summary>
	/// Static tri-state that stays NotInit until the plugin reports back, so a later instance skips
	/// init once the answer is known.
	/// </summary>
	private static AndroidBillingSupportedType isBillingSupported = AndroidBillingSupportedType.NotInit;

	/// <summary>
	/// True once at least one SKU has arrived; an inventory returning zero SKUs leaves it false, so
	/// a later WaitAndInit queries again.
	/// </summary>
	private static bool IsInit {
		get { return productList.Count > 0; }
	}

	private IEnumerator WaitAndInit( float delay ) {
		yield return new WaitForSeconds( delay );

		// Each handler is removed before being added, so running this coroutine again never
		// subscribes a handler twice.
		Prime31.GoogleIABManager.billingSupportedEvent -= this.BillingSupported;
		Prime31.GoogleIABManager.billingSupportedEvent += this.BillingSupported;
		Prime31.GoogleIABManager.billingNotSupportedEvent -= this.BillingNotSupported;
		Prime31.GoogleIABManager.billingNotSupportedEvent += this.BillingNotSupported;
		Prime31.GoogleIABManager.queryInventorySucceededEvent -= this.QueryInventorySucceeded;
		Prime31.GoogleIABManager.queryInventorySucceededEvent += this.QueryInventorySucceeded;
		Prime31.GoogleIABManager.queryInventoryFailedEvent -= this.QueryInventoryFailed;
		Prime31.GoogleIABManager.queryInventoryFailedEvent += this.QueryInventoryFailed;
		Prime31.GoogleIABManager.purchaseSucceededEvent -= this.PurchaseSuccessful;
		Prime31.GoogleIABManager.purchaseSucceededEvent += this.PurchaseSuccessful;
		Prime31.GoogleIABManager.purchaseFailedEvent -= this.PurchaseFailed;
		Prime31.GoogleIABManager.purchaseFailedEvent += this.PurchaseFailed;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= this.ConsumePurchaseSuccessful;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent += this.ConsumePurchaseSuccessful;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent -= this.ConsumePurchaseFailed;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent += this.ConsumePurchaseFailed;

		// NotInit starts the plugin, whose callbacks then set the state; Yes queries inventory
		// only if online, no products are loaded and no query is pending; No does nothing, which
		// leaves IsPurchaseAvailable false.
		switch (isBillingSupported) {
			case AndroidBillingSupportedType.NotInit:
				Prime31.GoogleIAB.init( androidBillingPiblicKey );
				break;
			case AndroidBillingSupportedType.Yes:
				if (IsPurchaseAvailable && !IsInit && !requestProcessingForProductList) {
					TryGetInventory();
				}
				break;
			case AndroidBillingSupportedType.No:
				break;
		}
	}
		
    //Android
	private void BillingSupported() {
		isBillingSupported = AndroidBillingSupportedType.Yes;
		TryGetInventory();
	}

	private void BillingNotSupported( string error ) {
		isBillingSupported = AndroidBillingSupportedType.No;
    }

	/// <summary>
	/// Returns true only when it starts a new query, and false when one is already pending.
	/// </summary>
	private bool TryGetInventory() {
		if (requestProcessingForProductList == false) {
			requestProcessingForProductList = true;
			Prime31.GoogleIAB.queryInventory( androidProductIds );
			UnityDebugging.Debugging.DebugLog( "InAppPurchasesManager", "TryGetInventory()",
										"Request for product list:", androidProductIds );
			return true;
		}

		return false;
	}

	/// <summary>
	/// Both lists are replaced wholesale; a null argument leaves that list empty.
	/// </summary>
	private void QueryInventorySucceeded( List<Prime31.GooglePurchase> purchases, List<Prime31.GoogleSkuInfo> skus ) {
		productList.Clear();
		if (skus != null) {
			productList.AddRange( skus );
		}
		purchaseList.Clear();
		if (purchases != null) {
			purchaseList.AddRange( purchases );
		}

		UnityDebugging.Debugging.DebugLog( "InAppPurchasesManager", "QueryInventorySucceeded( purchases, skus )",
			"Product list updated", "Prodult list count", productList.Count, productList.ToString() );

		// A product id still set here was requested while its SKU was missing, so the purchase is
		// retried against the fresh list.
		if (IsPurchaseProcessing) {
			UnityDebugging.Debugging.DebugLog( "InAppPurchasesManager", "QueryInventorySucceeded( purchases, skus )",
										"Deferred purchase detected", purchaseProcessingForProduct );

			// The id is cleared before the retry because TryPurchaseProduct refuses to run while
			// IsPurchaseProcessing is true.
			string productIdBuffer = purchaseProcessingForProduct;
			purchaseProcessingForProduct = null;
			if (!TryPurchaseProduct( productIdBuffer )) {
				// TryPurchaseProduct stores the id again before checking the list.
				// requestProcessingForProductList is still true here, so a still-missing product
				// cannot start another query, and this line clears that stored id. Offline,
				// TryPurchaseProduct already raised OnCantDoneOperation itself, so the online
				// check below raises it only once.
				purchaseProcessingForProduct = null;
				UnityDebugging.Debugging.DebugLog( "InAppPurchasesManager", "QueryInventorySucceeded( purchases, skus )",
											"Reset deferred purchase" );

				if (IsPurchaseAvailable) {
					if (OnCantDoneOperation != null) {
						OnCantDoneOperation();
					}
				}
			}

		}

		// Cleared only after the replay, so the replay cannot start a nested query from inside
		// this callback.
		requestProcessingForProductList = false;

		if (OnProductListUpdateSuccessful != null) {
			OnProductListUpdateSuccessful();
		}

	}

	/// <summary>
	/// The pending purchase is reported as undoable before it is cleared, then listeners learn that
	/// the list update failed.
	/// </summary>
	private void QueryInventoryFailed( string error ) {
		if (IsPurchaseProcessing) {
			if (OnCantDoneOperation != null) {
				OnCantDoneOperation();
			}
		}

		requestProcessingForProductList = false;
		purchaseProcessingForProduct = null;

		UnityDebugging.Debugging.DebugLog( "InAppPurchasesManager", "QueryInventoryFailed( error )",
									"Product list update failed", "Error:", error );

		if (OnProductListUpdateFailed != null)
			OnProductListUpdateFailed();
	}

	public static bool IsPurchaseAvailable
	{
		get{
			// Requires that billing was confirmed as supported and that the network is not
			// NotReachable.
			return (isBillingSupported == AndroidBillingSupportedType.Yes) && (Application.internetReachability != NetworkReachability.NotReachable);
		}
	}

	/// <summary>
	/// Each price lookup returns empty text or 0 when the id is empty or the product is not in the
	/// list, as it is before the first inventory arrives.
	/// </summary>
	public string GetProductPrice( string productId ) {
		if (productId.IsNullOrEmpty()) {
			return string.Empty;
		}
		Prime31.GoogleSkuInfo product = productList.Find( p => p.productId.Equals( productId ) );
		return (product != null) ? product.price : string.Empty;
	}

	public float GetProductPriceAmount( string productId ) {
		if (productId.IsNullOrEmpty()) {
			return 0.0f;
		}
		Prime31.GoogleSkuInfo product = productList.Find( p => p.productId.Equals( productId ) );
		// The amount is parsed from the formatted price text through Helper calls, not taken from
		// a numeric field.
		return (product != null) ? Helper.ConvertToFloat( Helper.GetOnlyDigits( product.price ) ) : 0.0f;
	}

	public string GetProductPriceCurrencySymbol( string productId ) {
		if (productId.IsNullOrEmpty()) {
			return string.Empty;
		}
		Prime31.GoogleSkuInfo product = productList.Find( p => p.productId.Equals( productId ) );
		return (product != null) ? Helper.GetCurrencySymbol( product.price ) : string.Empty;
	}

	public string GetProductPriceCurrencyCode( string productId ) {
		if (productId.IsNullOrEmpty()) {
			return string.Empty;
		}
		Prime31.GoogleSkuInfo product = productList.Find( p => p.productId.Equals( productId ) );
		return (product != null) ? product.priceCurrencyCode : string.Empty;
	}

	/// <summary>
	/// Returns true only when the purchase was sent to the plugin. When the product is missing, it
	/// returns false but keeps the id pending, and it raises OnPurchaseBegin if a new inventory
	/// query started.
	/// </summary>
	public bool TryPurchaseProduct( string productId ) {
		if (productId.IsNullOrEmpty()) {
			return false;
		}

		if (IsPurchaseAvailable) {

			if (IsPurchaseProcessing) {
				return false;
			}

			// Set before the list check, so a missing product leaves the id pending for
			// QueryInventorySucceeded to replay.
			purchaseProcessingForProduct = productId;

			if (productList.Exists( p => p.productId.Equals( purchaseProcessingForProduct ) )) {
				Prime31.GoogleIAB.purchaseProduct( purchaseProcessingForProduct );

				UnityDebugging.Debugging.DebugLog( "InAppPurchasesManager", "TryPurchaseProduct(", productId, ")", "Try purchase product:", purchaseProcessingForProduct );
				if (OnPurchaseBegin != null) {
					OnPurchaseBegin();
				}
				return true;
			} else {
				UnityDebugging.Debugging.DebugLog( "InAppPurchasesManager", "TryPurchaseProduct(", productId, ")", "Prodult list does't contain product:", productId, "Prodult list count", productList.Count );
				if( TryGetInventory() ) {
					if( OnPurchaseBegin != null ) {
						OnPurchaseBegin();
					}
				}
				return false;
			}

		} else {

			if (OnCantDoneOperation != null) {
				OnCantDoneOperation();
			}
			UnityDebugging.Debugging.DebugLog ("InAppPurchasesManager", "TryPurchaseProduct(", productId, ")", "NetworkReachability is not reachable");

			return false;

		}

	}

	/// <summary>
	/// Clears the pending id, records the purchase and consumes it at once, so the same product can
	/// be bought again. Success listeners are notified before OnPurchaseEnd.
	/// </summary>
	private void PurchaseSuccessful( Prime31.GooglePurchase purchase) {
		purchaseProcessingForProduct = null;
		purchaseList.Add( purchase );
		Prime31.GoogleIAB.consumeProduct( purchase.productId );
		UnityDebugging.Debugging.DebugLog( "InAppPurchasesManager", "PurchaseSuccessful()", "Purchase successful for", purchase.productId );

		if (OnPurchaseSuccessful != null) {
			OnPurchaseSuccessful( purchase.productId );
		}
		if (OnPurchaseEnd != null) {
			OnPurchaseEnd();
		}
	}

	/// <summary>
	/// Order: OnCantDoneOperation, then OnPurchaseFailed with the id that was pending (null if
	/// none), then OnPurchaseEnd.
	/// </summary>
	private void PurchaseFailed( string error, int response ) {

		if (OnCantDoneOperation != null) {
			OnCantDoneOperation();
		}

		string productId = purchaseProcessingForProduct;
		purchaseProcessingForProduct = null;

		UnityDebugging.Debugging.DebugLog( "InAppPurchasesManager", "PurchaseFailed()", "Purchase successful for", productId, "Error:", error );
		if (OnPurchaseFailed != null) {
			OnPurchaseFailed( productId );
		}
		if (OnPurchaseEnd != null) {
			OnPurchaseEnd();
		}
	}

	private void ConsumePurchaseSuccessful( Prime31.GooglePurchase purchase ) {

	}

	private void ConsumePurchaseFailed( string error ) {

	}

	/// <summary>
	/// Removes plugin handlers and nulls every static event, which drops all subscribers, including
	/// those of other objects. The static lists and billing state survive, so a new instance skips
	/// plugin init.
	/// </summary>
	protected override void OnDestroy() {
		Prime31.GoogleIABManager.billingSupportedEvent -= this.BillingSupported;
		Prime31.GoogleIABManager.billingNotSupportedEvent -= this.BillingNotSupported;
		Prime31.GoogleIABManager.queryInventorySucceededEvent -= this.QueryInventorySucceeded;
		Prime31.GoogleIABManager.queryInventoryFailedEvent -= this.QueryInventoryFailed;
		Prime31.GoogleIABManager.purchaseSucceededEvent -= this.PurchaseSuccessful;
		Prime31.GoogleIABManager.purchaseFailedEvent -= this.PurchaseFailed;
		Prime31.GoogleIABManager.consumePurchaseSucceededEvent -= this.ConsumePurchaseSuccessful;
		Prime31.GoogleIABManager.consumePurchaseFailedEvent -= this.ConsumePurchaseFailed;

		OnPurchaseBegin = null;
		OnPurchaseEnd = null;
		OnCantDoneOperation = null;
		OnPurchaseSuccessful = null;
		OnPurchaseCanceled = null;
		OnPurchaseFailed = null;
		OnRestorePurchasesSuccessful = null;
		OnRestorePurchasesFailed = null;
		OnProductListUpdateSuccessful = null;
		OnProductListUpdateFailed = null;

		if (purchaseProcessingForProduct != null || restoreProcessingForCompletedTransactions)
        {
            purchaseProcessingForProduct = null;
            restoreProcessingForCompletedTransactions = false;
        }

		base.OnDestroy();
    }
}
