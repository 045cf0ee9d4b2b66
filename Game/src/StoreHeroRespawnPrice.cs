/// <summary>
/// Charges runes for a hero respawn. CanBuyForRune also requires the current hero to be dead.
/// TryBuy debits the price, logs an event keyed by the hero's level and saves the profile, without
/// changing the hero within this class. Every gold, real-money and sell path is forced to null or
/// false.
/// </summary>
public class StoreHeroRespawnPrice : StorePrice {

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
	/// A successful debit returns true. A refused one logs RESULT_FAILED and falls through to
	/// false.
	/// </summary>
	public override bool TryBuy(PriceTypeEnum priceType) {
		const string eventName = "Buy hero respawn";
		if ( priceType.Equals( PriceTypeEnum.Gold ) ) {
			int cost = (int)GoldPriceBuyAmount;
			if ( SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitGold( (int)GoldPriceBuyAmount, new RespawnHeroReasonChange( SingletonMonoBehaviour<PlayersManager>.Instance.Gold, -cost ) ) ) {
				LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold,  HeroManager.CurrentHero.Level.ToString() );
				PlayersManager.SaveProfile();
				return true;
			} else {
				LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold,  HeroManager.CurrentHero.Level.ToString(), AnalyticsManager.RESULT_FAILED );
			}
		}else if ( priceType.Equals( PriceTypeEnum.Rune ) ) {
			// The cost is taken from the configured rune buy price. The reason record takes the
			// rune balance before the debit and the negated cost.
			int cost = (int)RunePriceBuyAmount;
			if ( SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitRune( (int)RunePriceBuyAmount,  new RespawnHeroReasonChange( SingletonMonoBehaviour<PlayersManager>.Instance.Rune, -cost ) ) ) {
				// The event id is the current hero's level as text rather than the store id.
				LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune,  HeroManager.CurrentHero.Level.ToString() );
				PlayersManager.SaveProfile();
				return true;
			} else {
				LogEvent( eventName, cost, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune,  HeroManager.CurrentHero.Level.ToString(), AnalyticsManager.RESULT_FAILED );
			}
		}
		return false;
	}

	public override bool CanBuyForGold{
		get{ return false; }
	}
	public override bool CanBuyForRune{
		// Needs both the base check (a rune price exists and the balance covers it) and a dead
		// current hero, e.g. 50 runes against a price of 30 still gives false while the hero is
		// alive.
		get{ return base.CanBuyForRune && HeroManager.CurrentHero.IsDeath; }
	}
	public override bool CanBuyForReal{
		get{ return false; }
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
	
	private class RespawnHeroReasonChange : ReasonChange {
		public RespawnHeroReasonChange(int currentValue, int changeAmount) : base(currentValue, changeAmount) {
		}
		
		/// <summary>
		/// Writes only the nested type name "StoreHeroRespawnPrice+RespawnHeroReasonChange" and the
		/// base fields, since this record keeps no id.
		/// </summary>
		public override string Serialize {
			// RespawnHeroReasonChange, currentValue, changeAmount
			get { return GetType() + "," + base.Serialize; }
		}
	}
}
