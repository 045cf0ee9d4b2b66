/*
 * Shows one booster offer in the shop and handles buying it. Init resolves the price for priceId,
 * fills the labels and binds the buy button. A purchase tries gold, then runes, and sends the
 * player to the matching store when a currency is short. Bought boosts fly toward the counter as
 * effects, and the shown count stays lowered until each effect lands. Tapping the icon opens
 * ShopBoosterInfo and refreshes the count when it closes.
 */
using UnityEngine;

public class ShopBoostItem : MonoBehaviour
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
    string priceId;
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
    ShopBoosterInfo infoPanel;
    [SerializeField]
    UIEventListener iconListener;

    /// <summary>
    /// Number of fly effects started and not yet finished; it is subtracted from the owned count
    /// shown.
    /// </summary>
    int runnedEffect;

    public void Init()
    {
        if (iconListener != null)
            iconListener.onClick = ShowInfo;

        runnedEffect = 0;
        // UpdateCount casts this to StoreBoostPrice, so priceId must name a boost price.
        price = SingletonMonoBehaviour<StorePricesManager>.Instance.GetPriceById<StoreBoostPrice>(priceId);

        UpdateInfo();
        UpdateCount();

        buyButton.onClick.Clear();
        buyButton.onClick.Add(new EventDelegate(ClickBuyButton));
    }

    void UpdateCount()
    {
        // For example, with 5 owned and 3 effects still flying, the label reads 2.
        count.text = (SingletonMonoBehaviour<PlayersManager>.Instance.HowManyBoostsIHave(((StoreBoostPrice)price).BoostId) - runnedEffect).ToString();
    }

    void ShowInfo(GameObject target)
    {
        infoPanel.Show(price);
        // Removing before adding keeps repeated opens from subscribing twice.
        infoPanel.PanelHided -= InfoHided;
        infoPanel.PanelHided += InfoHided;
    }

    void InfoHided()
    {
        infoPanel.PanelHided -= InfoHided;
        UpdateCount();
    }

    public void UpdateInfo()
    {
        icon.spriteName = price.IconName;
        nameTitle.text = price.Name.Localized();
        if (descriptionTitle != null)
            descriptionTitle.text = price.Description.Localized();
        // The ### ### format groups digits with a space, so 12500 shows as "12 500". The cost
        // label always shows the rune price.
        cost.text = costPrefix + price.RunePriceBuyAmount.Value.ToString("### ###");
        countTitle.text = string.Format(countTitleLocalization.Localized(), price.Count);
        UpdateCount();
    }

    private StorePrice price;

    void ClickBuyButton()
    {
        // Gold is tried first. A price that has a gold cost the player cannot afford opens the
        // gold store without trying runes.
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
        // Effects are requested for price.Count. runnedEffect grows by the number actually
        // returned, and each finished effect lowers it by one.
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

    /// <summary>
    /// Runs for each finished effect, or once with null when no effect was available, so the count
    /// refreshes either way.
    /// </summary>
    void PlayEffectDone(TweensPlayer effect)
    {
        if (effect != null)
        {
            effect.OnFinished -= PlayEffectDone;
            Destroy(effect.gameObject);
        }

        // The guard keeps the counter from going below zero on the null call.
        if (runnedEffect > 0)
            runnedEffect--;

        UpdateCount();
    }
}
