/*
 * Offers to buy a shortfall of one currency with the other at the store's exchange rate and
 * applies the trade when confirmed. Init computes the shortfall and its cost, writes the prompt
 * and wires the buttons; Show and Buy read the amounts it stores, so Init must run first. Buy
 * debits the paying currency, credits the shortfall, runs the caller's callback, saves the profile
 * and hides; a failed debit cancels and opens the store for the paying currency. Hide drops both
 * callbacks.
 */
using System;
using UnityEngine;

/// <summary>
/// Контроль быстрого обмена.
/// </summary>
public class FastExchangeControl : PanelControl
{
    /// <summary>
    /// Currency-change reason for the rune side of an exchange; its serialized form is the type
    /// name, the base fields and the exchange rate, joined by commas.
    /// </summary>
    private class FastExchangeRuneReasonChange : ReasonChange
    {
        private readonly float exchange;

        public FastExchangeRuneReasonChange(int currentValue, int changeAmount, float exchange) : base(currentValue, changeAmount)
        {
            this.exchange = exchange;
        }

        public override string Serialize
        {
            get
            {
                return GetType() + "," + base.Serialize + "," + exchange;
            }
        }
    }

    /// <summary>
    /// Same as the rune reason, but its type name marks the gold side in the serialized text.
    /// </summary>
    private class FastExchangeGoldReasonChange : ReasonChange
    {
        private readonly float exchange;

        public FastExchangeGoldReasonChange(int currentValue, int changeAmount, float exchange) : base(currentValue, changeAmount)
        {
            this.exchange = exchange;
        }

        public override string Serialize
        {
            get
            {
                return GetType() + "," + base.Serialize + "," + exchange;
            }
        }
    }

    public static event Action<PriceTypeEnum, PriceTypeEnum, int> OnExchangeAccepted;
    public static event Action OnExchangeCanceled;

    [SerializeField]
    private UIButton okButton;
    [SerializeField]
    private UIButton cancelButton;
    [SerializeField]
    private Collider inputFilter;
    [SerializeField]
    private UILabel needBuyTitle;
    [SerializeField]
    private string needBuyLocalizeKey;
    [SerializeField]
    private string goldColorFormat;
    [SerializeField]
    private string runeColorFormat;
    [SerializeField]
    private string goldPrefixFormat;
    [SerializeField]
    private string runePrefixFormat;

    private UIPanel root;
    private Action okCallback;
    private Action cancelCallback;

    private PriceTypeEnum priceType;
    private int needAmount;
    private int exchangeCost;

    public bool Init(int priceAmount, PriceTypeEnum priceType, Action okCallback, Action cancelCallback = null)
    {
        this.okCallback = okCallback;
        this.cancelCallback = cancelCallback;
        this.priceType = priceType;
        // Reset so that after a failed Init, Show cancels instead of opening.
        needAmount = 0;

        // Cleared before rewiring so repeated Init calls do not stack handlers.
        okButton.onClick.Clear();
        cancelButton.onClick.Clear();

        if (StorePricesManager.Instance.GoldToRuneExchangeValue > 0 && priceType.Equals(PriceTypeEnum.Gold))
        {
            // Shortfall in gold; zero when the player already has enough.
            needAmount = Mathf.Max(0, priceAmount - PlayersManager.Instance.Gold);
            float count = Mathf.Max(1, needAmount / StorePricesManager.Instance.GoldToRuneExchangeValue);

            // Rounds a fractional quotient up and never goes below 1: a quotient of 2.5 costs 3,
            // and a shortfall of 0 still costs 1.
            exchangeCost = (int)(count + (count % 1 > 0 ? 1 : 0));

            // The localized template receives the needed amount as {0} and the cost as {1}, each
            // wrapped first in its color format and then in its prefix format; '### ### ###'
            // groups digits by threes, so 1234567 shows as 1 234 567, and Trim strips the padding
            // left by short numbers.
            needBuyTitle.text = string.Format(
                needBuyLocalizeKey.Localized(),
                string.Format(goldPrefixFormat, string.Format(goldColorFormat, needAmount.ToString("### ### ###").Trim()))
                , string.Format(runePrefixFormat, string.Format(runeColorFormat, exchangeCost.ToString("### ### ###").Trim())));
        }
        else if (StorePricesManager.Instance.RuneToGoldExchangeValue > 0 && priceType.Equals(PriceTypeEnum.Rune))
        {
            // Mirror of the gold branch: the shortfall is in runes and is paid for in gold.
            needAmount = Mathf.Max(0, priceAmount - PlayersManager.Instance.Rune);
            float count = Mathf.Max(1, needAmount / StorePricesManager.Instance.RuneToGoldExchangeValue);

            exchangeCost = (int)(count + (count % 1 > 0 ? 1 : 0));

            needBuyTitle.text = string.Format(
                needBuyLocalizeKey.Localized(),
                string.Format(runePrefixFormat, string.Format(runeColorFormat, needAmount.ToString("### ### ###").Trim()))
                , string.Format(goldPrefixFormat, string.Format(goldColorFormat, exchangeCost.ToString("### ### ###").Trim())));
        }
        else
        {
            AudioManager.PlayGUIsound(GuiSounds.MenuError);
            // No usable rate for this price type; the buttons stay unwired and the caller gets
            // false.
            return false;
        }

        okButton.onClick.Add(new EventDelegate(Buy));
        cancelButton.onClick.Add(new EventDelegate(Cancel));

        return true;
    }

    private void Buy()
    {
        // Repeats the branch choice of Init and pays with the exchangeCost and needAmount stored
        // there.
        if (StorePricesManager.Instance.GoldToRuneExchangeValue > 0 && priceType.Equals(PriceTypeEnum.Gold))
        {
            // Buying gold costs runes: the runes are debited first, and gold is credited only if
            // the debit succeeds.
            if (PlayersManager.Instance.TryDebitRune(exchangeCost, new FastExchangeRuneReasonChange(PlayersManager.Instance.Rune, -exchangeCost, StorePricesManager.Instance.GoldToRuneExchangeValue)))
            {
                PlayersManager.Instance.CreditGold(needAmount, new FastExchangeGoldReasonChange(PlayersManager.Instance.Gold, needAmount, StorePricesManager.Instance.GoldToRuneExchangeValue));

                CountersManager.UpdateCounters(CouterValueType.Rune);
                AudioManager.PlayGUIsound(GuiSounds.Rune);
                // The callback must run before Hide, which sets it to null.
                if (okCallback != null)
                {
                    okCallback();
                }
                PlayersManager.SaveProfile();
                Hide();

                // Raised after Hide with the bought currency, the paying currency and the amount
                // bought.
                if (OnExchangeAccepted != null)
                    OnExchangeAccepted(PriceTypeEnum.Gold, PriceTypeEnum.Rune, needAmount);
            }
            else
            {
                AudioManager.PlayGUIsound(GuiSounds.MenuError);
                Cancel();
                // After cancelling, the rune store opens so the player can get the runes that were
                // lacking.
                MenuManager.Instance.OnShowStore(StoreType.Rune);
            }
        }
        else if (StorePricesManager.Instance.RuneToGoldExchangeValue > 0 && priceType.Equals(PriceTypeEnum.Rune))
        {
            if (PlayersManager.Instance.TryDebitGold(exchangeCost, new FastExchangeGoldReasonChange(PlayersManager.Instance.Gold, -exchangeCost, StorePricesManager.Instance.RuneToGoldExchangeValue)))
            {
                PlayersManager.Instance.CreditRune(needAmount, new FastExchangeRuneReasonChange(PlayersManager.Instance.Rune, needAmount, StorePricesManager.Instance.RuneToGoldExchangeValue));

                CountersManager.UpdateCounters(CouterValueType.Gold);
                AudioManager.PlayGUIsound(GuiSounds.Gold);
                if (okCallback != null)
                {
                    okCallback();
                }
                PlayersManager.SaveProfile();
                Hide();

                if (OnExchangeAccepted != null)
                    OnExchangeAccepted(PriceTypeEnum.Rune, PriceTypeEnum.Gold, needAmount);
            }
            else
            {
                AudioManager.PlayGUIsound(GuiSounds.MenuError);
                Cancel();
                MenuManager.Instance.OnShowStore(StoreType.Gold);
            }
        }
        else
        {
            AudioManager.PlayGUIsound(GuiSounds.MenuError);
            Cancel();
        }
    }

    private void Cancel()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);

        // Cancel adds the click sound; ManualCancel can be called directly without it.
        ManualCancel();
    }

    public void ManualCancel()
    {
        if (cancelCallback != null)
        {
            cancelCallback();
        }
        Hide();

        if (OnExchangeCanceled != null)
            OnExchangeCanceled();
    }

    public override void Show()
    {
        // A shortfall of zero, including the one left by a failed Init, means there is nothing to
        // buy, so the panel cancels instead of opening.
        if (needAmount > 0)
        {
            base.Show();
        }
        else
        {
            AudioManager.PlayGUIsound(GuiSounds.MenuError);
            Cancel();
        }
    }

    public override void Hide()
    {
        // With both callbacks cleared, a later Hide or cancel cannot fire a callback from an
        // earlier Init.
        cancelCallback = null;
        okCallback = null;
        HideInputFilter();
        base.Hide();
    }

    public void ShowInputFilter()
    {
        inputFilter.enabled = true;
    }

    public void HideInputFilter()
    {
        inputFilter.enabled = false;
    }
}
