/*
 * Sells a chest for gold or runes in the same way boosts are sold: debit with a reason record,
 * AddChest with Count, an analytics event, and a profile save. Selling, real-money buying and the
 * sell and real flags are switched off. Gold and rune availability still come from StorePrice.
 */
using UnityEngine;

public class StoreChestPrice : StorePrice {
	/// <summary>
	/// Protected, so subclasses can use the chest id directly.
	/// </summary>
	[SerializeField] protected string chestId;
	
	public string ChestId{
		get{ return chestId; }
	}
	public override float? RealPriceBuyAmount {
		get {
			return null;
		}
	}
	public override bool TrySell (PriceTypeEnum priceType) {
		return false;
	}
	/// <summary>
	/// Returns true only after the debit succeeds and the chest is granted. A refused debit logs
	/// RESULT_FAILED, and a price type with no buy amount, including Real, returns false without
	/// logging. Unlike the boost purchase, no purchase counter is incremented.
	/// </summary>
	public override bool TryBuy (PriceTypeEnum priceType) {
		const string eventName = "Buy chest";
		if ( priceType.Equals( PriceTypeEnum.Gold ) ) {
			if ( GoldPriceBuyAmount != null ) {
				int cost = (int)GoldPriceBuyAmount;
				// The reason record takes the balance read before the debit and the cost negated.
				if ( SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitGold( (int)GoldPriceBuyAmount, new BuyChestReasonChange( SingletonMonoBehaviour<PlayersManager>.Instance.Gold, -cost, chestId ) ) ) {
					SingletonMonoBehaviour<PlayersManager>.Instance.AddChest( chestId, Count );
					LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold, chestId );
					PlayersManager.SaveProfile();
					return true;
				} else {
					LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold, chestId, AnalyticsManager.RESULT_FAILED );
				}
			}
		} else if ( priceType.Equals( PriceTypeEnum.Rune ) )  {
			if ( RunePriceBuyAmount != null ) {
				int cost = (int)RunePriceBuyAmount;
				if ( SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitRune( (int)RunePriceBuyAmount, new BuyChestReasonChange( SingletonMonoBehaviour<PlayersManager>.Instance.Rune, -cost, chestId ) ) ) {
					SingletonMonoBehaviour<PlayersManager>.Instance.AddChest( chestId, Count );
					LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, chestId );
					PlayersManager.SaveProfile();
					return true;
				} else {
					LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, chestId, AnalyticsManager.RESULT_FAILED );
				}
			}
		}
		return false;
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
	public override bool HaveBuyRealCost {
		get {
			return false;
		}
	}

	private class BuyChestReasonChange : ReasonChange {
		private readonly string id;
		
		public BuyChestReasonChange(int currentValue, int changeAmount, string id) : base(currentValue, changeAmount) {
			this.id = id;
		}

		/// <summary>
		/// GetType() writes the nested name "StoreChestPrice+BuyChestReasonChange" as the first
		/// comma-separated field.
		/// </summary>
		public override string Serialize {
			// BuyChestReasonChange, currentValue, changeAmount, chestId
			get { return GetType() + "," + base.Serialize + "," + id; }
		}
	}
}
