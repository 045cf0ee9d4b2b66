/*
 * Buys a gold pack with runes. A failed purchase asks to open the rune store. A successful one
 * refreshes the rune counter at once and refreshes the gold counter only after a fly effect,
 * starting from the count label, finishes.
 */
using UnityEngine;

public class StoreGoldIiem : StoreItem {

    [SerializeField]
    private string costPrefix;
    [SerializeField]
    private UIWidget seleBar;
    [SerializeField]
    private UILabel seleAmount;

    [SerializeField]
    private string flyEffectId;

    public override void Init() {
        // The price must be set before base.Init, which reads its icon and count.
        price = SingletonMonoBehaviour<StorePricesManager>.Instance.GetPriceById<StoreGoldPackPrice>(priceId);
        base.Init();

        var freePercent = ((StoreGoldPackPrice)price).FreePercent;
        seleAmount.text = freePercent + "%";
        seleBar.alpha = freePercent > 0 ? 1f : 0f;

        // The format groups digits with a space: 12500 becomes "12 500".
        UpdateCost(costPrefix + price.RunePriceBuyAmount.Value.ToString("### ###"));
    }

    protected override void TryBuy() {
        if (!price.TryBuy(PriceTypeEnum.Rune)) {
            AudioManager.PlayGUIsound(GuiSounds.Click);
            OpenStore(StoreType.Rune);
        } else {
            CountersManager.UpdateCounters(CouterValueType.Rune);
            AudioManager.PlayGUIsound(GuiSounds.Rune);
            PlayFlyEffect();
        }
    }

    private void PlayFlyEffect() {
        var flyGameObject = FlyEffectsControl.GetFlyEffectById(flyEffectId);
        if (flyGameObject != null) {
            // The first position tweening of the effect is made to start from the count label.
            var transformTweening = (TransformTweening)flyGameObject[TweeningParameter.Type.Position][0];         
            transformTweening.From = count.cachedTransform;
            flyGameObject.ResetForForwardPlaying();
            flyGameObject.PlayForward();
            flyGameObject.OnFinished += PlayEffectDone;
        } else {
            // When no effect is found, the completion step runs at once, so the gold counter still
            // updates.
            PlayEffectDone(null);
        }
    }
    
    private void PlayEffectDone(TweensPlayer effect) {
        if (effect != null) {
            effect.OnFinished -= PlayEffectDone;
            Destroy(effect.gameObject);
        }
        AudioManager.PlayGUIsound(GuiSounds.Gold);
        CountersManager.UpdateCounters(CouterValueType.Gold);
    }
}
