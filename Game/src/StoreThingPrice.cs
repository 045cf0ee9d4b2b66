/*
 * Prices a game item, identified by thing id, that can be bought or sold for gold or runes but
 * never for real money. TrySell credits the sell amount and TryBuy debits the buy amount, both
 * through PlayersManager. Each records a reason object with the thing id and logs an analytics
 * event marked as success or failure. Buying also requires ThingsManager to report the thing as
 * usable, on top of the base checks.
 */
using System;
using UnityEngine;

public class StoreThingPrice : StorePrice
{
    [SerializeField]
    protected string thingId;
    [SerializeField]
    protected string itemCategory;

    public string ThingId
    {
        get { return this.thingId; }
    }

    public virtual string Category
    {
        get { return this.itemCategory; }
    }

    /// <summary>
    /// The icon is looked up in ThingsManager by thing id rather than taken from a serialized name.
    /// </summary>
    public override string IconName
    {
        get
        {
            return SingletonMonoBehaviour<ThingsManager>.Instance.GetThingIconName(this.ThingId);
        }
    }

    public override float? RealPriceBuyAmount
    {
        get { return null; }
    }

    /// <summary>
    /// Float sell amounts are truncated to int, so 12.7 credits 12. Gold is paid only for a Gold
    /// request and runes only for a Rune request. A missing amount logs a failure with cost 0 and
    /// returns false; any other price type returns false without logging.
    /// </summary>
    public override bool TrySell(PriceTypeEnum priceType)
    {
        String eventName = "Sell thing";
        if (priceType.Equals(PriceTypeEnum.Gold) && this.GoldPriceSellAmount.HasValue)
        {
            var value = (int)this.GoldPriceSellAmount.Value;
            // The reason holds the gold balance before the credit, the positive amount and the
            // thing id.
            SingletonMonoBehaviour<PlayersManager>.Instance.CreditGold(value, new SellThingReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Gold, value, this.thingId));
            LogEvent(eventName, value, SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold, thingId);
            return true;
        }
        if (priceType.Equals(PriceTypeEnum.Rune) && this.RunePriceSellAmount.HasValue)
        {
            var value = (int)this.RunePriceSellAmount.Value;
            SingletonMonoBehaviour<PlayersManager>.Instance.CreditRune(value, new SellThingReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Rune, value, this.thingId));
            LogEvent(eventName, value, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, thingId);
            return true;
        }
        if (priceType.Equals(PriceTypeEnum.Gold))
        {
            LogEvent(eventName, GoldPriceSellAmount.GetValueOrDefault(), SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold, thingId, AnalyticsManager.RESULT_FAILED);
        }
        else if (priceType.Equals(PriceTypeEnum.Rune))
        {
            LogEvent(eventName, RunePriceSellAmount.GetValueOrDefault(), SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, thingId, AnalyticsManager.RESULT_FAILED);
        }
        return false;
    }

    /// <summary>
    /// The debit fails when the balance is short. The reason carries the negative amount, so buying
    /// for 30 gold passes -30. Only a successful debit saves the profile. Other price types, or a
    /// missing amount, return false without logging.
    /// </summary>
    public override bool TryBuy(PriceTypeEnum priceType)
    {
        String eventName = "Buy thing";
        if (priceType.Equals(PriceTypeEnum.Gold) && this.GoldPriceBuyAmount.HasValue)
        {
            var value = (int)this.GoldPriceBuyAmount.Value;
            if (SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitGold(value, new BuyThingReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Gold, -value, this.thingId)))
            {
                LogEvent(eventName, value, SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold, thingId);
                PlayersManager.SaveProfile();
                return true;
            }
            LogEvent(eventName, value, SingletonMonoBehaviour<PlayersManager>.Instance.Gold, PriceTypeEnum.Gold, thingId, AnalyticsManager.RESULT_FAILED);
        }
        else if (priceType.Equals(PriceTypeEnum.Rune) && this.RunePriceBuyAmount.HasValue)
        {
            var value = (int)this.RunePriceBuyAmount.Value;
            if (SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitRune(value, new BuyThingReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Rune, -value, this.thingId)))
            {
                LogEvent(eventName, value, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, thingId);
                PlayersManager.SaveProfile();
                return true;
            }
            LogEvent(eventName, value, SingletonMonoBehaviour<PlayersManager>.Instance.Rune, PriceTypeEnum.Rune, thingId, AnalyticsManager.RESULT_FAILED);
        }
        
        return false;
    }

    public override bool CanBuy
    {
        get
        {
            // DoesInstanceExist is checked first, so Instance is not touched when no ThingsManager
            // exists; base.CanBuy is evaluated last.
            return SingletonMonoBehaviour<ThingsManager>.DoesInstanceExist() == true &&
                SingletonMonoBehaviour<ThingsManager>.Instance.IsThingAvailableForUse(this.thingId) && base.CanBuy;
        }
    }

    public override bool CanBuyForReal
    {
        get { return false; }
    }

    public override bool HaveBuyRealCost
    {
        get { return false; }
    }

    /// <summary>
    /// Serialize joins the runtime type name, the base serialization and the thing id with commas,
    /// in the same shape as the other reason classes here.
    /// </summary>
    private class BuyThingReasonChange : ReasonChange
    {
        private readonly string id;

        public BuyThingReasonChange(int currentValue, int changeAmount, string id)
            : base(currentValue, changeAmount)
        {
            this.id = id;
        }

        public override string Serialize
        {
            get { return this.GetType() + "," + base.Serialize + "," + id; }
        }
    }

    private class SellThingReasonChange : ReasonChange
    {
        private readonly string id;

        public SellThingReasonChange(int currentValue, int changeAmount, string id)
            : base(currentValue, changeAmount)
        {
            this.id = id;
        }

        public override string Serialize
        {
            get { return this.GetType() + "," + base.Serialize + "," + id; }
        }
    }

    private class UpgradeThingReasonChange : ReasonChange
    {
        private readonly string id;

        public UpgradeThingReasonChange(int currentValue, int changeAmount, string id)
            : base(currentValue, changeAmount)
        {
            this.id = id;
        }

        public override string Serialize
        {
            get { return this.GetType() + "," + base.Serialize + "," + id; }
        }
    }
}
