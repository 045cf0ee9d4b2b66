/*
 * Base for items bought with real money. It reads the product id, currency symbol and amount from
 * the Real buy price and starts purchases through InAppPurchasesManager. The outcome arrives
 * through the manager's static events, which subclasses handle.
 */
using UnityEngine;
using System;

public abstract class StoreRealPrice : StorePrice {
	/// <summary>
	/// These three getters need a Real entry in the buy prices. Otherwise GetBuyPrice returns null
	/// and the property access throws.
	/// </summary>
	protected string ProductId{
		get{ return GetBuyPrice( PriceTypeEnum.Real ).ProductId; }
	}
	public string Currency{
		get{ return GetBuyPrice( PriceTypeEnum.Real ).Currency; }
	}
	public string PriceAmount{
		// An amount the manager cannot supply becomes an empty string; otherwise the float's
		// default ToString is used.
		get{ float? amount = GetBuyPrice( PriceTypeEnum.Real ).Amount; return amount.HasValue ? amount.Value.ToString() : string.Empty; }
	}

	/// <summary>
	/// Subscribing in Awake and removing the same handlers in OnDestroy stops the static events
	/// from holding and calling destroyed objects.
	/// </summary>
	private void Awake(){
		InAppPurchasesManager.OnPurchaseSuccessful += OnSuccessful;
		InAppPurchasesManager.OnPurchaseCanceled += OnCanceled;
		InAppPurchasesManager.OnPurchaseFailed += OnFailed;
	}
	private void OnDestroy(){
		InAppPurchasesManager.OnPurchaseSuccessful -= OnSuccessful;
		InAppPurchasesManager.OnPurchaseCanceled -= OnCanceled;
		InAppPurchasesManager.OnPurchaseFailed -= OnFailed;
	}
	
	public override float? GoldPriceBuyAmount {
		get {
			return null;
		}
	}
	public override float? RunePriceBuyAmount {
		get {
			return null;
		}
	}
	public override float? GoldPriceSellAmount {
		get {
			return null;
		}
	}
	public override float? RunePriceSellAmount {
		get {
			return null;
		}
	}
	public override bool TrySell (PriceTypeEnum priceType) {
		return false;
	}
	public override bool TryBuy (PriceTypeEnum priceType) {
		if ( priceType == PriceTypeEnum.Real ) {
			// True here means TryPurchaseProduct returned true, and the profile is saved at that
			// point.
			if ( SingletonMonoBehaviour<InAppPurchasesManager>.Instance.TryPurchaseProduct( ProductId ) ) {
				PlayersManager.SaveProfile();
				return true;
			}
		}
		return false;
	}

	public override bool CanBuyForGold {
		get {
			return false;
		}
	}
	public override bool CanBuyForRune {
		get {
			return false;
		}
	}
	public override bool CanBuyForReal {
		get {
			return InAppPurchasesManager.IsPurchaseAvailable;
		}
	}
	public override bool CanSell {
		get {
			return false;
		}
	}
	public override bool HaveSellCost {
		get {
			return false;
		}
	}
	public override bool HaveBuyGoldCost {
		get {
			return false;
		}
	}
	public override bool HaveBuyRuneCost {
		get {
			return false;
		}
	}
	public override bool HaveSellGoldCost {
		get {
			return false;
		}
	}
	public override bool HaveSellRuneCost {
		get {
			return false;
		}
	}
	/// <summary>
	/// Overrides the base so only Count is taken from the container; the buy list, and with it the
	/// Real price, is kept.
	/// </summary>
	public override void Init (StorePricesSettingsContainer container) {
		if ( Id.Equals( container.id ) ) {
			Count = container.count;
		}
	}

	protected abstract void OnSuccessful(string productId);
	protected abstract void OnCanceled(string productId);
	protected abstract void OnFailed(string productId);
}
