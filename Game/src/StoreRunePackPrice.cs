/*
 * Sells packs of rune currency for real money through the purchase callbacks of StoreRealPrice.
 * Each callback acts only when the product id matches this price's ProductId. A success credits
 * the pack's Count to the player, saves and sends the profile, logs analytics and then raises
 * OnBuySuccessful. A cancel or failure only logs with a result code and raises its own event.
 * GetUSDPrice and GetPackName map the first buy price's product id to a fixed dollar amount and a
 * label for analytics totals.
 */
using System;

public class StoreRunePackPrice : StoreRealPrice
{
    public event Action OnBuySuccessful;

    public event Action OnBuyCanceled;

    public event Action OnBuyFailed;

    /// <summary>
    /// Stored as a fraction and truncated to a whole percentage, so 0.25 gives 25 and 0.333 gives
    /// 33.
    /// </summary>
    public int FreePercent
    {
        get { return (int)(this.freePercent * 100.0f); }
    }

    public override string IconName
    {
        get { return this.itemIconName; }
    }

    protected override void OnSuccessful(string productId)
    {
        // Callbacks for other product ids are ignored here.
        if (productId.Equals(this.ProductId))
        {
            // The reason records the rune balance before crediting, the credited amount and the
            // product id.
            SingletonMonoBehaviour<PlayersManager>.Instance.CreditRune(this.Count, new BuyRunePackReasonChange(SingletonMonoBehaviour<PlayersManager>.Instance.Rune, this.Count, productId));
            // The profile is saved and sent before logging, so the balance change is persisted
            // before analytics and OnBuySuccessful handlers run.
            PlayersManager.SaveProfile();
            SingletonMonoBehaviour<PlayersManager>.Instance.SendProfile();
            // The cost is the real buy price amount, or 0 when it has none. The value is the rune
            // balance after crediting. The null result is turned into the success code by
            // LogEvent.
            LogEvent(
                "Buy rune pack",
                this.GetBuyPrice(PriceTypeEnum.Real).Amount.HasValue == true ? this.GetBuyPrice(PriceTypeEnum.Real).Amount.Value : 0.0f,
                (float)SingletonMonoBehaviour<PlayersManager>.Instance.Rune,
                PriceTypeEnum.Real,
                productId,
                null
            );
            AnalyticsManager.PurchasedRune += this.Count;
            AnalyticsManager.SpentReal += GetUSDPrice();
            AnalyticsManager.AddRunePack(GetPackName());
            if (this.OnBuySuccessful != null) this.OnBuySuccessful();
        }
    }

    protected override void OnCanceled(string productId)
    {
        if (productId.Equals(this.ProductId))
        {
            // This is the same log as a success but tagged cancelled, and no currency changes
            // hands.
            LogEvent(
                "Buy rune pack",
                this.GetBuyPrice(PriceTypeEnum.Real).Amount.HasValue == true ? this.GetBuyPrice(PriceTypeEnum.Real).Amount.Value : 0.0f,
                (float)SingletonMonoBehaviour<PlayersManager>.Instance.Rune,
                PriceTypeEnum.Real,
                productId,
                AnalyticsManager.RESULT_CANCELLED
            );
            if (this.OnBuyCanceled != null) this.OnBuyCanceled();
        }
    }

    protected override void OnFailed(string productId)
    {
        if (productId.Equals(this.ProductId))
        {
            LogEvent(
                "Buy rune pack",
                this.GetBuyPrice(PriceTypeEnum.Real).Amount.HasValue == true ? this.GetBuyPrice(PriceTypeEnum.Real).Amount.Value : 0.0f,
                (float)SingletonMonoBehaviour<PlayersManager>.Instance.Rune,
                PriceTypeEnum.Real,
                productId,
                AnalyticsManager.RESULT_FAILED
            );
            if (this.OnBuyFailed != null) this.OnBuyFailed();
        }
    }

    /// <summary>
    /// Fills a null id with this price's Id and a null result with the success code. It then sends
    /// one event, carrying the pack Count, to both analytics plugins.
    /// </summary>
    protected override void LogEvent(string eventName, float cost, float value, PriceTypeEnum type, string id, string result)
    {
        id = id ?? this.Id;
        result = result ?? AnalyticsManager.RESULT_SUCCESSFUL;
        AnalyticsManager.LogEvent(eventName, new System.Collections.Generic.Dictionary<string, object>()
        {
            { "id", id },
            { "cost", cost },
            { "count", Count },
            { "value", value },
            { "type", TypePrice(type) },
            { "result", result }
        }, AnalyticsPlugins.Both);
    }

    /// <summary>
    /// Keyed on the first buy price's product id, not on ProductId. Each amount is reached by two
    /// ids, a plain one and a prefixed variant; for example, either rune_pack_m id gives 9.99. An
    /// unknown id gives 0, which adds nothing to SpentReal.
    /// </summary>
    protected float GetUSDPrice()
    {
        string productId = this.buyPrices[0].ProductId;
        switch (productId)
        {
            case "com.prinotra.siege.of.heroes.rune_pack_xxs":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_xxs": return 0.99f;
            case "com.prinotra.siege.of.heroes.rune_pack_xs":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_xs": return 2.99f;
            case "com.prinotra.siege.of.heroes.rune_pack_s":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_s": return 4.99f;
            case "com.prinotra.siege.of.heroes.rune_pack_m":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_m": return 9.99f;
            case "com.prinotra.siege.of.heroes.rune_pack_l":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_l": return 19.99f;
            case "com.prinotra.siege.of.heroes.rune_pack_xl":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_xl": return 49.99f;
            case "com.prinotra.siege.of.heroes.rune_pack_xxl":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_xxl": return 99.99f;
            default: return 0.0f;
        }
    }

    /// <summary>
    /// Uses the same id table as GetUSDPrice; an unknown id gives "NONE".
    /// </summary>
    protected string GetPackName()
    {
        string productId = this.buyPrices[0].ProductId;
        switch (productId)
        {
            case "com.prinotra.siege.of.heroes.rune_pack_xxs":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_xxs": return "XXS Pack";
            case "com.prinotra.siege.of.heroes.rune_pack_xs":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_xs": return "XS Pack";
            case "com.prinotra.siege.of.heroes.rune_pack_s":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_s": return "S Pack";
            case "com.prinotra.siege.of.heroes.rune_pack_m":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_m": return "M Pack";
            case "com.prinotra.siege.of.heroes.rune_pack_l":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_l": return "L Pack";
            case "com.prinotra.siege.of.heroes.rune_pack_xl":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_xl": return "XL Pack";
            case "com.prinotra.siege.of.heroes.rune_pack_xxl":
            case "com.prinotra.siege.of.heroes.4game.rune_pack_xxl": return "XXL Pack";
            default: return "NONE";
        }
    }

    [UnityEngine.SerializeField]
    private string itemIconName;
    [UnityEngine.SerializeField]
    private float freePercent;

    /// <summary>
    /// Serialize joins the runtime type name, the base serialization and the product id with
    /// commas.
    /// </summary>
    private class BuyRunePackReasonChange : ReasonChange
    {
        private readonly string id;

        public BuyRunePackReasonChange(int currentValue, int changeAmount, string id)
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
