/*
 * Prices a trouble that can be bought with gold or runes but never sold or bought for real money.
 * The buy price grows with the trouble's use count. Each PriceIncrement holds a base amount and a
 * step per use. GetPriceAmount picks the first increment of the requested currency and applies the
 * trouble's UseCount from TroublesManager. TryBuy reads that current price, debits it from the
 * player and saves the profile on success.
 */
using System;
using UnityEngine;

[Serializable]
public class PriceIncrement
{
    public PriceIncrement(PriceTypeEnum priceType)
    {
        this.type = priceType;
    }

    public PriceTypeEnum Type
    {
        get { return this.type; }
    }

    public float Amount
    {
        get { return this.amount; }
    }

    /// <summary>
    /// Growth is linear: amount 100, increment 50 and 3 uses give 100 + 50 * 3 = 250. Zero uses
    /// give the base amount.
    /// </summary>
    public float ApplyIncrement(int applyTimes)
    {
        return this.Amount + this.incrementAmount * applyTimes;
    }

    [SerializeField]
    private PriceTypeEnum type;
    [SerializeField]
    private float amount;
    [SerializeField]
    private float incrementAmount;
}

public class StoreTroublePrice : StorePrice
{
    public string TroubleId
    {
        get { return this.troubleId; }
    }

    public override string IconName
    {
        get { return SingletonMonoBehaviour<TroublesManager>.Instance.GetTroubleById<TroubleBase>(this.TroubleId).IconName; }
    }

    /// <summary>
    /// Null when no TroublesManager exists, which TryBuy treats as not buyable.
    /// </summary>
    public override float? GoldPriceBuyAmount
    {
        get
        {
            return SingletonMonoBehaviour<TroublesManager>.DoesInstanceExist() == true ? GetPriceAmount(PriceTypeEnum.Gold, SingletonMonoBehaviour<TroublesManager>.Instance.GetTroubleById<TroubleBase>(troubleId).UseCount) : null;
        }
    }

    public override float? RunePriceBuyAmount
    {
        get
        {
            return SingletonMonoBehaviour<TroublesManager>.DoesInstanceExist() == true ? GetPriceAmount(PriceTypeEnum.Rune, SingletonMonoBehaviour<TroublesManager>.Instance.GetTroubleById<TroubleBase>(troubleId).UseCount) : null;
        }
    }

    public override float? RealPriceBuyAmount
    {
        get { return null; }
    }

    public override float? GoldPriceSellAmount
    {
        get { return null; }
    }

    public override float? RunePriceSellAmount
    {
        get { return null; }
    }

    public override bool TrySell(PriceTypeEnum priceType)
    {
        return false;
    }

    public override bool TryBuy(PriceTypeEnum priceType)
    {
        if (priceType.Equals(PriceTypeEnum.Gold))
        {
            // The cost is read once, so the debit and the reason record the same value. The float
            // is truncated to int, and the reason stores it negated.
            var cost = GoldPriceBuyAmount;
            if (cost.HasValue && SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitGold((int)cost.Value, new BuyTroubleReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Gold, -(int)cost.Value, this.troubleId)) == true)
            {
                PlayersManager.SaveProfile();
                return true;
            }
        }
        else if (priceType.Equals(PriceTypeEnum.Rune))
        {
            var cost = RunePriceBuyAmount;
            if (cost.HasValue && SingletonMonoBehaviour<PlayersManager>.Instance.TryDebitRune((int)cost.Value, new BuyTroubleReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Rune, -(int)cost.Value, this.troubleId)) == true)
            {
                PlayersManager.SaveProfile();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Base checks come first. The existence of TroublesManager is checked before Instance is
    /// touched, and only then whether the trouble is available to use.
    /// </summary>
    public override bool CanBuyForGold
    {
        get
        {
            return base.CanBuyForGold &&
            SingletonMonoBehaviour<TroublesManager>.DoesInstanceExist() == true &&
            SingletonMonoBehaviour<TroublesManager>.Instance.GetTroubleById<TroubleBase>(this.troubleId).IsAvailableToUse;
        }
    }

    public override bool CanBuyForRune
    {
        get
        {
            return base.CanBuyForRune &&
            SingletonMonoBehaviour<TroublesManager>.DoesInstanceExist() == true &&
            SingletonMonoBehaviour<TroublesManager>.Instance.GetTroubleById<TroubleBase>(this.troubleId).IsAvailableToUse;
        }
    }

    public override bool CanBuyForReal
    {
        get { return false; }
    }

    public override bool CanSell
    {
        get { return false; }
    }

    public override bool HaveSellCost
    {
        get { return false; }
    }

    public override bool HaveBuyRealCost
    {
        get { return false; }
    }

    public override bool HaveSellGoldCost
    {
        get { return false; }
    }

    public override bool HaveSellRuneCost
    {
        get { return false; }
    }

    /// <summary>
    /// Returns the first increment matching the currency, so later increments of the same currency
    /// are ignored. Returns null when the array is null or holds none for that currency.
    /// </summary>
    private float? GetPriceAmount(PriceTypeEnum priceType, int useTimes)
    {
        if (this.priceIncrements != null)
        {
            foreach (var priceIncrement in this.priceIncrements)
            {
                if (priceIncrement.Type.Equals(priceType))
                {
                    return priceIncrement.ApplyIncrement(useTimes);
                }
            }
        }
        return null;
    }

    [SerializeField]
    private string troubleId;
    [SerializeField]
    private PriceIncrement[] priceIncrements;

    private class BuyTroubleReasonChange : ReasonChange
    {
        private readonly string id;

        public BuyTroubleReasonChange(int currentValue, int changeAmount, string id)
            : base(currentValue, changeAmount)
        {
            this.id = id;
        }

        /// <summary>
        /// Serialize joins the runtime type name, the base serialization and the trouble id with
        /// commas.
        /// </summary>
        public override string Serialize
        {
            get { return this.GetType() + "," + base.Serialize + "," + id; }
        }
    }
}
