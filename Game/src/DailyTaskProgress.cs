/*
 * Drives the status indicator of a daily quest: counter and percent labels, a success mark and a
 * selector, switched by alpha tweens. ShowProgress and ShowSucces fade one side out over 0.25 s
 * and fade the other in after a 0.25 s delay, so the two never show together. The Immediate
 * versions set the same alphas with zero duration. Unassigned labels and the success mark are
 * skipped, but the selector methods use selector without a check.
 */
using UnityEngine;

public class DailyTaskProgress : MonoBehaviour
{
    [SerializeField]
    private UILabel counter;

    [SerializeField]
    private UILabel percent;

    [SerializeField]
    private UIWidget succes;

    [SerializeField]
    private UIWidget selector;

    public void UpdateCounter( int currentProgress, int targetProgress )
    {
        if ( counter != null )
        {
            counter.text = currentProgress + "/" + targetProgress;
        }
    }

    public void UpdateProgress(float progress)
    {
        if (percent != null)
        {
            // The fraction is scaled and truncated, so 0.999 shows "99%" and only 1 shows "100%".
            percent.text = ((int)(progress * 100)) + "%";
        }
    }

    public void ShowProgress()
    {
        if ( succes != null )
        {
            TweenAlpha.Begin( succes.gameObject, 0.25f, 0f ).delay = 0f;
        }

        if ( counter != null )
        {
            TweenAlpha.Begin( counter.gameObject, 0.25f, 1f ).delay = 0.25f;
        }

        if ( percent != null )
        {
            TweenAlpha.Begin( percent.gameObject, 0.25f, 1f ).delay = 0.25f;
        }
    }

    public void ShowProgressImmediate()
    {
        if ( succes != null )
        {
            TweenAlpha.Begin( succes.gameObject, 0f, 0f ).delay = 0f;
        }

        if ( counter != null )
        {
            TweenAlpha.Begin( counter.gameObject, 0f, 1f ).delay = 0f;
        }

        if ( percent != null )
        {
            TweenAlpha.Begin( percent.gameObject, 0f, 1f ).delay = 0f;
        }
    }

    public void ShowSucces()
    {
        if ( counter != null )
        {
            TweenAlpha.Begin( counter.gameObject, 0.25f, 0f ).delay = 0f;
        }

        if ( percent != null )
        {
            TweenAlpha.Begin( percent.gameObject, 0.25f, 0f ).delay = 0f;
        }

        if ( succes != null )
        {
            TweenAlpha.Begin( succes.gameObject, 0.25f, 1f ).delay = 0.25f;
        }
    }

    public void ShowSuccesImmediate()
    {
        if ( counter != null )
        {
            TweenAlpha.Begin( counter.gameObject, 0f, 0f ).delay = 0f;
        }

        if ( percent != null )
        {
            TweenAlpha.Begin( percent.gameObject, 0f, 0f ).delay = 0f;
        }

        if ( succes != null )
        {
            TweenAlpha.Begin( succes.gameObject, 0f, 1f ).delay = 0f;
        }
    }

    public void ShowSelector()
    {
        // Once plays a single fade to full opacity. BlinkingSelector uses PingPong, so there the
        // selector keeps fading between its alpha at the call and 1.
        TweenAlpha.Begin( selector.gameObject, 0.5f, 1 ).style = UITweener.Style.Once;
    }

    public void HideSelector( bool immediately )
    {
        // Setting the style back to Once on the tween that Begin returns also ends a PingPong
        // blink started by BlinkingSelector.
        TweenAlpha.Begin( selector.gameObject, immediately ? 0f : 0.5f, 0 ).style = UITweener.Style.Once;
    }

    public void BlinkingSelector()
    {
        TweenAlpha.Begin( selector.gameObject, 0.5f, 1 ).style = UITweener.Style.PingPong;
    }
}
