/*
 * Gold reward in the chest shop. One click claims it, zeroes its amount, passes it to the release
 * callback and fades the view out. A gold fly effect then travels to the counter, and when it
 * lands the gold counter updates and the view's object is destroyed.
 */
using UnityEngine;

public class ShopChestGoldRewardView : ShopChestRewardView
{
    [SerializeField]
    string flyEffectId;
    [SerializeField]
    Transform flyEffectFrom;
    [SerializeField]
    Transform flyEffectTo;

    public override void Init(ChestReward reward, System.Action<ChestReward> selector, System.Action<ShopChestRewardView, ChestReward> release)
    {
        this.release = release;
        this.reward = reward;

        // Only gold rewards get a click handler; a view given another type just shows the amount.
        if (reward.type.Equals(ChestRewardType.Gold))
            UIEventListener.Get(gameObject).onClick = GetReward;

        // The format plus Trim turns 1500 into "+1 500". A zero amount formats to nothing, leaving
        // just "+".
        title.text = "+" + reward.amount.ToString("### ### ###").Trim();
    }

    void GetReward(GameObject target)
    {
        // The amount is zeroed before TryRelease, so the release callback receives an emptied
        // reward. Removing the click handler stops a second claim.
        if (IsInit && reward.type.Equals(ChestRewardType.Gold) && reward.TryGetReward())
        {
            reward.amount = 0;
            UIEventListener.Get(target).onClick = null;
            levitationTween.IsPaused = true;
            PlayFlyEffect();
            TryRelease();
            Hide(false);
        }
    }

    void PlayFlyEffect()
    {
        var effect = FlyEffectsControl.GetFlyEffectById(flyEffectId);

        if (effect != null)
        {
            var positionTweening = (TransformTweening)effect[TweeningParameter.Type.Position][0];
            positionTweening.From = flyEffectFrom;
            positionTweening.To = flyEffectTo;

            effect.ResetForForwardPlaying();
            effect.PlayForward();
            effect.OnFinished += PlayEffectDone;
        }
        else
            PlayEffectDone(null);
    }

    /// <summary>
    /// The sound and the counter update wait until the effect lands, or happen at once when no
    /// effect was found. The view's object is destroyed in both cases.
    /// </summary>
    void PlayEffectDone(TweensPlayer effect)
    {
        if (effect != null)
        {
            effect.OnFinished -= PlayEffectDone;
            Destroy(effect.gameObject);
        }

        if (this.reward.type.Equals(ChestRewardType.Gold))
        {
            AudioManager.PlayGUIsound(GuiSounds.Gold);
            CountersManager.UpdateCounters(CouterValueType.Gold);
        }

        Destroy(base.gameObject);
    }
}
