/*
 * Detail popup for a booster price, opened by ShopBoostItem through Show(StorePrice). That call
 * stores the price, refreshes the labels, rebinds the buy button, activates the object and fades
 * it in. Buying follows the same gold-then-rune order as the shop item. Fly effects still in
 * flight are subtracted from the displayed owned count. Closing fades the panel out without
 * deactivating it and raises PanelHided so the opener can refresh its own count.
 */
using UnityEngine;

public class ShopBoosterInfo : CachedMonoBehaviour
{
    [SerializeField]
    UISprite icon;
    [SerializeField]
    UILabel nameTitle;
    [SerializeField]
    UILabel descriptionTitle;
    [SerializeField]
    UILabel count;
    [SerializeField]
    UILabel countTitle;
    [SerializeField]
    string countTitleLocalization;
    [SerializeField]
    UIButton buyButton;
    [SerializeField]
    UILabel cost;
    [SerializeField]
    string costPrefix;

    [SerializeField]
    string[] flyEffectIds;
    [SerializeField]
    Transform flyEffectFrom;
    [SerializeField]
    Transform flyEffectTo;

    [SerializeField]
    UIButton closeBtn;

    int runnedEffect;

    /// <summary>
    /// Raised on every close, as soon as the fade-out starts rather than when it ends.
    /// </summary>
    public event System.Action PanelHided;

    private StorePrice price;
    public void Show(StorePrice price)
    {
        // Resetting on each open drops effects counted from an earlier open; when those finish
        // later, the decrement is clamped at zero.
        runnedEffect = 0;
        this.price = price;

        UpdateInfo();
        UpdateCount();

        // Clear before Add so reopening never binds a second buy handler.
        buyButton.onClick.Clear();
        buyButton.onClick.Add(new EventDelegate(ClickBuyButton));

        // Calls the private parameterless overload, which activates the object and fades it in.
        Show();
    }

    public void UpdateInfo()
    {
        icon.spriteName = price.IconName;
        nameTitle.text = price.Name.Localized();
        if (descriptionTitle != null)
            descriptionTitle.text = price.Description.Localized();
        cost.text = costPrefix + price.RunePriceBuyAmount.Value.ToString("### ###");
        countTitle.text = string.Format(countTitleLocalization.Localized(), price.Count);
        UpdateCount();
    }

    void Hide()
    {
        // The object stays active at alpha zero.
        TweenAlpha.Begin(gameObject, 0.1f, 0.0f);
        if (PanelHided != null)
            PanelHided();
    }

    void Start()
    {
        closeBtn.onClick.Add(new EventDelegate(Hide));
    }

    void Show()
    {
        gameObject.SetActive(true);
        TweenAlpha.Begin(gameObject, 0.1f, 1.0f);
    }

    void UpdateCount()
    {
        // The price must be a StoreBoostPrice for this cast. With 4 owned and 1 effect flying, the
        // label reads 3.
        count.text = (SingletonMonoBehaviour<PlayersManager>.Instance.HowManyBoostsIHave(((StoreBoostPrice)price).BoostId) - runnedEffect).ToString();
    }

    void ClickBuyButton()
    {
        // Gold is tried first. An unaffordable gold cost opens the gold store, and runes are tried
        // only for prices that have no gold cost.
        if (price.TryBuy(PriceTypeEnum.Gold))
        {
            AudioManager.PlayGUIsound(GuiSounds.Gold);
            CountersManager.UpdateCounters(CouterValueType.Gold);
            PlayersManager.SaveProfile();
            PlayFlyEffect();
            return;
        }
        else if (price.HaveBuyGoldCost)
        {
            //Not enough gold
            AudioManager.PlayGUIsound(GuiSounds.Click);
            SingletonMonoBehaviour<MenuManager>.Instance.OnShowStore(StoreType.Gold);
            return;
        }
        else if (price.TryBuy(PriceTypeEnum.Rune))
        {
            AudioManager.PlayGUIsound(GuiSounds.Rune);
            CountersManager.UpdateCounters(CouterValueType.Rune);
            PlayersManager.SaveProfile();
            PlayFlyEffect();
            return;

        }
        else if (price.HaveBuyRuneCost)
        {
            //Not enough rune
            AudioManager.PlayGUIsound(GuiSounds.Click);
            SingletonMonoBehaviour<MenuManager>.Instance.OnShowStore(StoreType.Rune);
            return;
        }
    }

    void PlayFlyEffect()
    {
        // runnedEffect rises by the number of effects returned, not by price.Count. With none
        // returned, PlayEffectDone(null) still refreshes the label.
        var effects = FlyEffectsControl.GetFlyEffectsByIds(flyEffectIds, price.Count);
        if (effects.Length > 0)
        {
            runnedEffect += effects.Length;
            foreach (var effect in effects)
            {
                var positionTweening = (TransformTweening)effect[TweeningParameter.Type.Position][0];
                positionTweening.From = flyEffectFrom;
                positionTweening.To = flyEffectTo;

                effect.ResetForForwardPlaying();
                effect.PlayForward();
                effect.OnFinished += PlayEffectDone;
            }

        }
        else
            PlayEffectDone(null);
    }

    void PlayEffectDone(TweensPlayer effect)
    {
        if (effect != null)
        {
            effect.OnFinished -= PlayEffectDone;
            Destroy(effect.gameObject);
        }

        if (runnedEffect > 0)
            runnedEffect--;

        UpdateCount();
    }
}
