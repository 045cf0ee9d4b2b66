/*
 * Base for a chest reward view. Subclasses implement Init to store the reward and release
 * callback, and they share show, hide, move and release helpers. Show restarts the levitation
 * tween at a random phase and enables the collider. Hide pauses the tween and disables the
 * collider, so a hidden view cannot be clicked.
 */
using UnityEngine;

public abstract class ShopChestRewardView : CachedMonoBehaviour
{
    [SerializeField]
    ChestRewardType viewFor;
    [SerializeField]
    protected TweensPlayer levitationTween;
    [SerializeField]
    protected UILabel title;
    [SerializeField]
    protected UISprite icon;

    protected ChestReward reward;
    protected System.Action<ChestReward> selector;
    protected System.Action<ShopChestRewardView, ChestReward> release;
    public abstract void Init(ChestReward reward, System.Action<ChestReward> selector, System.Action<ShopChestRewardView, ChestReward> release);

    public ChestRewardType ViewFor
    {
        get
        {
            return viewFor;
        }
    }

    /// <summary>
    /// Returns true only when a release callback exists and the reward's amount is zero after that
    /// callback runs.
    /// </summary>
    protected virtual bool TryRelease()
    {
        if (release != null)
        {
            release(this, reward);
            return reward.amount == 0;
        }
        else
            return false;
    }

    public void MoveTo(Transform to, bool immediately)
    {
        TweenTransform.Begin(gameObject, immediately ? 0.0f : 0.25f, to);
    }

    public void Show(bool immediately)
    {
        levitationTween.ResetForForwardPlaying();
        // The random phase, from 0 to 0.75, keeps several views from bobbing in step.
        levitationTween.TweenFactor = Random.Range(0.0f, 0.75f);
        levitationTween.PlayForward();
        collider.enabled = true;
        TweenAlpha.Begin(gameObject, immediately? 0.0f : 0.25f, 1.0f);
    }

    public void Hide(bool immediately)
    {
        levitationTween.IsPaused = true;
        collider.enabled = false;
        TweenAlpha.Begin(gameObject, immediately ? 0.0f : 0.25f, 0.0f);
    }

    public bool IsShow
    {
        get
        {
            // A view still fading counts as shown, since any alpha above zero passes.
            return GetComponent<UIWidget>().alpha > 0.0f;
        }
    }

    protected bool IsInit
    {
        get
        {
            // False until a subclass Init stores a reward, so earlier clicks are ignored.
            return reward != null;
        }
    }
}
