/*
 * Base MonoBehaviour for a store entry. It keeps serialized buy and sell Price lists and derives
 * per-currency amounts and the Can/Have flags from them. TryBuy and TrySell are left to
 * subclasses, which override amount getters and flags to switch currencies off. Init can replace
 * both lists from a settings container, and LogEvent sends the analytics payload that the purchase
 * paths share.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class StorePrice : MonoBehaviour, IInfo {
	[SerializeField] protected string itemName;
	[SerializeField] protected string itemDescription;
	[SerializeField] protected string itemShortInfo;
	[SerializeField] protected string id;
	/// <summary>
	/// Holds "group/subgroup"; Group and Subgroup split it on '/'.
	/// </summary>
	[SerializeField] protected string groupAndSubgrounp;
	[SerializeField] protected Price[] buyPrices;
	[SerializeField] protected Price[] sellPrices;
	/// <summary>
	/// Number of units granted per purchase; defaults to 1.
	/// </summary>
	[SerializeField] protected int count = 1;

	public virtual string Name{
		get { return itemName; }
	}
	public virtual string Description{
		get { return itemDescription; }
	}
	public virtual string ShortInfo {
		get { return itemShortInfo; }
	}
	public virtual string IconName {
		get { return null; }
	}
	public int Count{
		get { return count; }
		protected set { count = value; }
	}
	public string Id{
		get { return id; }
	}
	/// <summary>
	/// Group takes the text before the first '/', e.g. "Items/Boosts" gives "Items". Subgroup takes
	/// the second part and needs at least one '/', or the index throws.
	/// </summary>
	public string Group{
		get{ return groupAndSubgrounp.Split('/')[0]; }
	}
	public string Subgroup{
		get{ return groupAndSubgrounp.Split('/')[1]; }
	}
	public virtual float? GoldPriceBuyAmount{
		get{ return GetPriceBuyAmount( PriceTypeEnum.Gold ); }
	}
	public virtual float? RunePriceBuyAmount{
		get{ return GetPriceBuyAmount( PriceTypeEnum.Rune ); }
	}
	public virtual float? RealPriceBuyAmount{
		get{ return GetPriceBuyAmount( PriceTypeEnum.Real ); }
	}
	public virtual float? GoldPriceSellAmount{
		get{ return GetPriceSellAmount( PriceTypeEnum.Gold ); }
	}
	public virtual float? RunePriceSellAmount{
		get{ return GetPriceSellAmount( PriceTypeEnum.Rune ); }
	}
	/// <summary>
	/// The three checks are virtual, so a subclass that forces one to false also removes that
	/// currency from CanBuy.
	/// </summary>
	public virtual bool CanBuy{
		get{ return CanBuyForGold || CanBuyForRune || CanBuyForReal; }
	}
	public virtual bool CanBuyForGold{
		// A null amount short-circuits to false. Otherwise the int balance is compared with the
		// float amount, e.g. 100 gold against a price of 120 gives false.
		get{ return GoldPriceBuyAmount != null && SingletonMonoBehaviour<PlayersManager>.Instance.Gold >= GoldPriceBuyAmount; }
	}
	public virtual bool CanBuyForRune{
		get{ return RunePriceBuyAmount != null && SingletonMonoBehaviour<PlayersManager>.Instance.Rune >= RunePriceBuyAmount; }
	}
	public virtual bool CanBuyForReal{
		// Real money needs only a configured price, not a balance.
		get{ return RealPriceBuyAmount != null; }
	}
	public virtual bool CanSell{
		get{ return GoldPriceSellAmount != null || RunePriceSellAmount != null; }
	}
	public virtual bool HaveBuyCost{
		get{ return HaveBuyGoldCost || HaveBuyRuneCost || HaveBuyRealCost; }
	}
	public virtual bool HaveSellCost{
		get{ return HaveSellGoldCost || HaveSellRuneCost; }
	}
	public virtual bool HaveBuyGoldCost{
		get{ return GoldPriceBuyAmount != null; }
	}
	public virtual bool HaveBuyRuneCost{
		get{ return RunePriceBuyAmount != null; }
	}
	public virtual bool HaveBuyRealCost{
		get{ return RealPriceBuyAmount != null; }
	}
	public virtual bool HaveSellGoldCost{
		get{ return GoldPriceSellAmount != null; }
	}
	public virtual bool HaveSellRuneCost{
		get{ return RunePriceSellAmount != null; }
	}

	/// <summary>
	/// Runs only when the container id matches. Count is copied, and both lists are rebuilt from
	/// the optional gold and rune costs. Any Real price set earlier is dropped, and a container
	/// with no costs leaves empty arrays, which make every amount null.
	/// </summary>
	public virtual void Init(StorePricesSettingsContainer container){
		if ( id.Equals (container.id) ) {
			count = container.count;
			List<Price> tmp = new List<Price>();
			if ( container.buyGoldCost != null ) {
				tmp.Add( new Price( PriceTypeEnum.Gold, container.buyGoldCost.Value ) );
			}
			if ( container.buyRuneCost != null ) {
				tmp.Add( new Price( PriceTypeEnum.Rune, container.buyRuneCost.Value ) );
			}
			buyPrices = tmp.ToArray();
			tmp.Clear();
			if ( container.sellGoldCost != null  ) {
				tmp.Add( new Price( PriceTypeEnum.Gold, container.sellGoldCost.Value ) );
			}
			if ( container.sellRuneCost != null ) {
				tmp.Add( new Price( PriceTypeEnum.Rune, container.sellRuneCost.Value ) );
			}
			sellPrices = tmp.ToArray();
			tmp.Clear();
		}
	}
	public abstract bool TrySell(PriceTypeEnum priceType);
	public abstract bool TryBuy(PriceTypeEnum priceType);
	/// <summary>
	/// Returns the first price of the type in list order, so later duplicates are ignored. A null
	/// list or no match gives null.
	/// </summary>
	public Price GetBuyPrice(PriceTypeEnum priceType){
		if ( buyPrices == null ) {
			return null;
		} else {
			foreach ( Price price in buyPrices ) {
				if ( price.Type.Equals( priceType ) ) {
					return price;
				}
			}
			return null;
		}
	}
	public Price GetSellPrice(PriceTypeEnum priceType){
		if ( sellPrices == null ) {
			return null;
		} else {
			foreach ( Price price in sellPrices ) {
				if ( price.Type.Equals( priceType ) ) {
					return price;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Uses the same first-match lookup as GetBuyPrice but returns the amount, which for Real asks
	/// InAppPurchasesManager and may itself be null.
	/// </summary>
	private float? GetPriceBuyAmount( PriceTypeEnum priceType ){
		if ( buyPrices == null ) {
			return null;
		} 
		foreach ( Price price in buyPrices ) {
			if ( price.Type.Equals( priceType ) ) {
				return price.Amount;
			}
		}
		return null;
	}
	private float? GetPriceSellAmount( PriceTypeEnum priceType ){
		if ( sellPrices == null ) {
			return null;
		}
		foreach ( Price price in sellPrices ) {
			if ( price.Type.Equals( priceType ) ) {
				return price.Amount;
			}
		}
		return null;
	
	}
	/// <summary>
	/// A missing id falls back to the store Id, and a missing result to RESULT_SUCCESSFUL. The
	/// event name becomes the event id, and the payload is sent with AnalyticsPlugins.Both.
	/// </summary>
	protected virtual void LogEvent( string eventName, float cost, float value, PriceTypeEnum type, string id = null, string result = null ) {
		id = id ?? Id;
		result = result ?? AnalyticsManager.RESULT_SUCCESSFUL;
		string eventId = eventName;
		Dictionary<string, object> dic = new Dictionary<string, object>();
		dic.Add("id", id);
		dic.Add("cost", cost);
		dic.Add("value", value);
		dic.Add("type", TypePrice(type));
		dic.Add("result", result);
		AnalyticsManager.LogEvent( eventId, dic, AnalyticsPlugins.Both );
	}
	/// <summary>
	/// Maps the enum to the label written in the payload's "type" field; unknown values give
	/// "NONE".
	/// </summary>
	protected virtual string TypePrice(PriceTypeEnum type){
		switch( type ) {
			case PriceTypeEnum.Gold:
				return "Gold";
			case PriceTypeEnum.Rune:
				return "Rune";
			case PriceTypeEnum.Real:
				return "Real";
			default: 
				return "NONE";
		}
	}
}
