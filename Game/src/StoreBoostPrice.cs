/*
 * Sells a boost for gold or runes. TryBuy debits the player's balance with a reason record, grants
 * Count boosts, logs an analytics event and saves the profile. Every sell and real-money path and
 * all the Can/Have flags overridden here report false.
 */
using UnityEngine;

public class StoreBoostPrice : StorePrice {
	[SerializeField] private string boostId;
	
	public string BoostId{ 
		get{ return boostId; } 
	}

	public override string IconName{
		// The icon comes from BoostsManager by boostId rather than from a serialized name.
		get { return SingletonMonoBehaviour<BoostsManager>.Instance.GetBoostIconName( boostId ); }
	}
	public override float? RealPriceBuyAmount{
		get{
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
	/// <summary>
	/// On success the order is debit, grant, log, count, save. Boosts are granted only after
	/// TryDebitGold or TryDebitRune returns true, so a refused debit grants nothing, and the log
	/// reads the balance after the debit. A type with no buy price, including Real, returns false
	/// without logging.
	/// </summary>
	public override bool TryBuy (PriceTypeEnum priceType) {
		const string eventName = "Buy boost";
		if ( priceType.Equals( PriceTypeEnum.Gold ) ) {
			if ( GoldPriceBuyAmount != null ) {
				int cost = (int)GoldPriceBuyAmount;
				// The reason record captures the balance before the debit and the negated cost,
				// e.g. 500 gold and a cost of 120 give 500 and -120.
				if ( SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitGold( (int)GoldPriceBuyAmount, new BuyBoosReasonChange( SingletonMonoBehaviour<PlayersManager>.Instance.Gold, -cost, boostId ) ) ) {
					SingletonMonoBehaviour<PlayersManager>.Instance.AddBoost( boostId, Count );
					LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold, boostId );
					AnalyticsManager.PurchasedBoosters++;
					PlayersManager.SaveProfile();
					return true;
				} else {
					LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold, boostId, AnalyticsManager.RESULT_FAILED );
				}
			}
		}else if ( priceType.Equals( PriceTypeEnum.Rune ) ) {
			if ( RunePriceBuyAmount != null ) {
				int cost = (int)RunePriceBuyAmount;
				if ( SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitRune( (int)RunePriceBuyAmount, new BuyBoosReasonChange( SingletonMonoBehaviour<PlayersManager>.Instance.Rune, -cost, boostId ) ) ) {
					SingletonMonoBehaviour<PlayersManager>.Instance.AddBoost( boostId, Count );
					LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, boostId );
					AnalyticsManager.PurchasedBoosters++;
					PlayersManager.SaveProfile();
					return true;
				} else {
					LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, boostId, AnalyticsManager.RESULT_FAILED );
				}
			}
		}
		return false;
	}

	public override bool CanBuyForGold {
		get {
			return false;
		}
	}
	public override bool CanBuyForReal {
		get {
			return false;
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
	public override bool HaveBuyRealCost {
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
	/// Reason record attached to the debit; it adds the boost id after the base fields.
	/// </summary>
	private class BuyBoosReasonChange : ReasonChange {
		private readonly string id;

		public BuyBoosReasonChange(int currentValue, int changeAmount, string id) : base(currentValue, changeAmount) {
			this.id = id;
		}
		
		/// <summary>
		/// GetType() on a nested class yields "StoreBoostPrice+BuyBoosReasonChange", so that full
		/// name is the first field written.
		/// </summary>
		public override string Serialize {
			// BuyBoosReasonChange, currentValue, changeAmount, boostId
			get { return GetType() + "," + base.Serialize + "," + id; }
		}
	}
}
