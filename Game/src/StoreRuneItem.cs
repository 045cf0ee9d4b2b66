/*
 * Shows a store entry for a rune pack bought with real money. Init looks up the rune-pack price by
 * id, shows its free percentage, subscribes UpdateCost to product list updates and fills the cost
 * text. TryBuy attaches the price's success, cancel and failure events only for the duration of a
 * purchase, and each outcome detaches them again. On success a fly effect plays, followed by the
 * rune sound and a counter refresh.
 */
using UnityEngine;

public class StoreRuneItem : StoreItem {

    #region Ui variables
    [SerializeField]
    private UIWidget seleBar;

    [SerializeField]
    private UILabel seleAmount;
    #endregion

    [SerializeField]
    private string flyEffectId;

    #region Methods
    public override void Init() {
        // Runs before price is replaced, so buy callbacks from an earlier purchase are removed
        // from the old price object.
        UnregistrateCallbacks();

        price = StorePricesManager.Instance.GetPriceById<StoreRunePackPrice>(priceId);
        base.Init();

        int sele = ((StoreRunePackPrice)price).FreePercent;
        seleAmount.text = string.Format("{0}%", sele);
        // The sale bar is hidden when the percentage is zero or below.
        seleBar.alpha = sele > 0 ? 1f : 0f;

        // Removing before adding keeps a single subscription if Init runs more than once.
        InAppPurchasesManager.OnProductListUpdateSuccessful -= UpdateCost;
        InAppPurchasesManager.OnProductListUpdateSuccessful += UpdateCost;

        UpdateCost();
    }

    private void UpdateCost() {
        StoreRunePackPrice price = this.price as StoreRunePackPrice;
        if (price != null) {
            string priceString = price.PriceAmount;
            string currencyCode = price.Currency;

            // The cost is shown only when both the currency and the amount are non-empty. For
            // example, "USD" and "1.99" become "USD1.99".
            if (!currencyCode.IsNullOrEmpty() && !priceString.IsNullOrEmpty()) {
                UpdateCost(currencyCode + priceString);
            }
        }
    }

    protected override void TryBuy() {
        RegistrateCallbacks();

        // When the purchase cannot start, no outcome event will arrive to clean up, so the
        // callbacks are removed here.
        if (!price.TryBuy(PriceTypeEnum.Real)) {
            UnregistrateCallbacks();
        }
    }

    private void RegistrateCallbacks() {
        StoreRunePackPrice price = this.price as StoreRunePackPrice;
        
        if (price != null) {
            price.OnBuySuccessful += Successful;
            price.OnBuyCanceled += Canceled;
            price.OnBuyFailed += Failed;
        }
    }

    private void UnregistrateCallbacks() {
        StoreRunePackPrice price = this.price as StoreRunePackPrice;

        if (price != null) {
            price.OnBuySuccessful -= Successful;
            price.OnBuyCanceled -= Canceled;
            price.OnBuyFailed -= Failed;
        }
    }

    private void Successful() {
        UnregistrateCallbacks();

        PlayFlyEffect();
    }

    private void Canceled() {
        UnregistrateCallbacks();
    }

    private void Failed() {
        UnregistrateCallbacks();
    }

    private void PlayFlyEffect() {
        TweensPlayer effect = FlyEffectsControl.GetFlyEffectById(flyEffectId);
        
        if (effect != null) {
            // The first position tween is taken to be a TransformTweening, and its start is set to
            // the counter's transform so the effect flies from there.
            TransformTweening positionTweener = effect[TweeningParameter.Type.Position][0] as TransformTweening;
            positionTweener.From = count.cachedTransform;
            effect.ResetForForwardPlaying();

            effect.PlayForward();

            // The finish handler both unsubscribes itself and destroys the effect object.
            effect.OnFinished += PlayEffectDone;
        }
        else {
            // Without an effect, the sound and counter update still happen straight away.
            PlayEffectDone(null);
        }
    }

    private void PlayEffectDone(TweensPlayer effect) {
        if (effect != null) {
            effect.OnFinished -= PlayEffectDone;

            Destroy(effect.gameObject);
        }

        AudioManager.PlayGUIsound(GuiSounds.Rune);
        CountersManager.UpdateCounters(CouterValueType.Rune);
    }
    #endregion
}
