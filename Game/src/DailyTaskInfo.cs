/*
 * Shows one daily quest as a compact icon button with a progress indicator, sliding it in and out
 * through the button's TweenTransform. Init binds a quest and rebuilds the click handler, which
 * raises OnClick with this instance. ShowTask plays the slide forward only while isShow is false.
 * HideTask and HideTaskImmediate unbind the quest, play the slide in reverse and reset isShow.
 */
using System;
using UnityEngine;

public class DailyTaskInfo : MonoBehaviour
{
    [SerializeField]
    private UIButton rootBtn;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private DailyTaskProgress indicator;

    public event Action<DailyTaskInfo> OnClick;

    private DailyQuest currentQuest;
    public DailyQuest CurrentQuest
    {
        get
        {
            return currentQuest;
        }
    }

    private bool isShow = false;
    public bool IsShow
    {
        get
        {
            return isShow;
        }
    }

    public bool IsMyQuest( DailyQuest quest )
    {
        // The null check keeps an unbound slot from matching a null quest.
        return currentQuest != null && currentQuest == quest;
    }

    public void Init( DailyQuest quest )
    {
        // Clearing first keeps repeated Init calls from stacking click handlers.
        rootBtn.onClick.Clear();
        rootBtn.onClick.Add( new EventDelegate( delegate ()
        {
            if (OnClick != null)
            {
                OnClick(this);
            }
        } ) );

        currentQuest = quest;
        icon.spriteName = quest.IconName;

        // A finished quest shows the success mark with a blinking selector; otherwise the
        // percentage is shown and the selector is hidden at once.
        if ( quest.IsDone )
        {
            indicator.ShowSuccesImmediate();
            indicator.BlinkingSelector();
        }
        else
        {
            indicator.UpdateProgress( quest.Progress );
            indicator.ShowProgressImmediate();
			indicator.HideSelector( true );
        }
    }

    public void ShowTask( float delay )
    {
        if ( !isShow )
        {
            var tweener = rootBtn.GetComponent< TweenTransform >();
            // Both anchors are refreshed before playing so the tween moves between the current
            // positions of its from and to transforms.
            tweener.to.GetComponent< UIAnchor >().Update();
            tweener.from.GetComponent< UIAnchor >().Update();
            tweener.delay = delay;
            tweener.duration = 0.125f;
            tweener.PlayForward();
            isShow = true;
        }
    }

    public void HideTask()
    {
        currentQuest = null;
        var tweener = rootBtn.GetComponent< TweenTransform >();
        tweener.to.GetComponent< UIAnchor >().Update();
        tweener.from.GetComponent< UIAnchor >().Update();
        tweener.duration = 0.125f;
        tweener.delay = 0f;
        tweener.PlayReverse();
        isShow = false;
    }

    public void HideTaskImmediate()
    {
        currentQuest = null;
		indicator.HideSelector( true );
		var tweener = rootBtn.GetComponent< TweenTransform >();
		tweener.to.GetComponent< UIAnchor >().Update();
		tweener.from.GetComponent< UIAnchor >().Update();
		// Zero duration and delay with the factor set to 1 make the reverse play jump straight to
		// the start pose instead of animating.
		tweener.duration = tweener.delay = 0f;
		tweener.tweenFactor = 1f;
		tweener.PlayReverse();
		isShow = false;
    }
}
