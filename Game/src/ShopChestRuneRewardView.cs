/*
 * Rune reward in the chest shop, mirroring the gold view. A click claims a rune reward once,
 * zeroes it, releases it and hides the view. After the rune fly effect lands, the rune sound
 * plays, the rune counter updates and the object is destroyed.
 */
using UnityEngine;

public class ShopChestRuneRewardView : ShopChestRewardView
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

        // The click handler is attached only when the reward really is runes; any other type stays
        // display-only.
        if (reward.type.Equals(ChestRewardType.Rune))
            UIEventListener.Get(gameObject).onClick = GetReward;

        // For example, 25000 becomes "+25 000" after Trim removes the spaces left by unfilled
        // placeholders.
        title.text = "+" + reward.amount.ToString("### ### ###").Trim();
    }

    void GetReward(GameObject target)
    {
        // All three checks must pass. Zeroing the amount and clearing onClick stop a repeated
        // click from claiming twice, and release then sees amount 0.
        if (IsInit && reward.type.Equals(ChestRewardType.Rune) && reward.TryGetReward())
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
    /// With no effect available, this runs at once with null. The counter still updates and the
    /// view's object is destroyed.
    /// </summary>
    void PlayEffectDone(TweensPlayer effect)
    {
        if (effect != null)
        {
            effect.OnFinished -= PlayEffectDone;
            Destroy(effect.gameObject);
        }

        if (this.reward.type.Equals(ChestRewardType.Rune))
        {
            AudioManager.PlayGUIsound(GuiSounds.Rune);
            CountersManager.UpdateCounters(CouterValueType.Rune);
        }

        Destroy(base.gameObject);
    }
}
