/*
 * Sells a pack of Count gold for runes. TryBuy debits the rune price, credits the gold with its
 * own reason record, saves and sends the profile, and logs the event. Gold, real-money and sell
 * prices are all forced to null or false.
 */
using UnityEngine;

public class StoreGoldPackPrice : StorePrice {
	[SerializeField] private string itemIconName;
	[SerializeField] private float freePercent;

	/// <summary>
	/// Converts the serialized fraction to a whole percent by truncation, e.g. 0.25 gives 25 and
	/// 0.999 gives 99.
	/// </summary>
	public int FreePercent{
		get{ return (int)(freePercent * 100); }
	}
	public override string IconName {
		get {
			return itemIconName;
		}
	}
	public override float? GoldPriceBuyAmount {
		get {
			return null;
		}
	}
	public override float? RealPriceBuyAmount {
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
	public override bool TrySell(PriceTypeEnum priceType) {
		return false;
	}
	/// <summary>
	/// Only Rune is accepted; any other type returns false before anything is logged.
	/// </summary>
	public override bool TryBuy(PriceTypeEnum priceType) {
		if ( priceType != PriceTypeEnum.Rune ) {
			return false;
		}
		const string eventName = "Buy gold pack";
		// Without a rune price the cost is logged as 0. The && in the next condition skips the
		// (int) cast of a null amount, so such a pack always ends in the failed log.
		int cost = HaveBuyRuneCost ? (int)RunePriceBuyAmount : 0;
		if ( HaveBuyRuneCost && SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitRune((int)RunePriceBuyAmount, new TryBuyGoldPackReasonChange( SingletonMonoBehaviour<PlayersManager>.Instance.Rune, -cost, Id ) ) ) {
			// The gold credit records the gold balance before crediting and the pack size as a
			// positive change, e.g. 200 gold plus a 1000 pack records 200 and 1000.
			SingletonMonoBehaviour<PlayersManager>.Instance.CreditGold( Count, new BuySuccessfulGoldPackReasonChange( SingletonMonoBehaviour<PlayersManager>.Instance.Gold, Count, Id) );
			PlayersManager.SaveProfile();
			SingletonMonoBehaviour<PlayersManager>.Instance.SendProfile();
			// The event id is the pack size as text, and the logged value is the rune balance
			// after the debit.
			LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, Count.ToString() );
			return true;
		}
		LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, Count.ToString(), AnalyticsManager.RESULT_FAILED );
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

	[SerializeField] private class TryBuyGoldPackReasonChange : ReasonChange {
		private readonly string id;

		public TryBuyGoldPackReasonChange(int currentValue, int changeAmount, string id) : base(currentValue, changeAmount) {
			this.id = id;
		}

		public override string Serialize {
			// TryBuyGoldPackReasonChange, currentValue, changeAmount, id
			get { return GetType() + "," + base.Serialize + "," + id; }
		}
	}

	private class BuySuccessfulGoldPackReasonChange : ReasonChange {
		private readonly string id;

		public BuySuccessfulGoldPackReasonChange(int currentValue, int changeAmount, string id) : base(currentValue, changeAmount) {
			this.id = id;
		}

		public override string Serialize {
			// BuySuccessfulGoldPackReasonChange, currentValue, changeAmount, id
			get { return GetType() + "," + base.Serialize + "," + id; }
		}
	}
}
