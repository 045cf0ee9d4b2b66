using UnityEngine;
using System;

/// <summary>
/// Plays a scale-up tween on its own object and reports start and finish through events carrying
/// the instance.
/// </summary>
public class LightEffectOnTimerBackground : CachedMonoBehaviour
{
    [SerializeField]
    private AnimationCurve curve;

    private float duration = 1f;
    private float scale = 1f;
    private float delay = 0f;

    public event Action<LightEffectOnTimerBackground> OnStartedEffect;
    public event Action<LightEffectOnTimerBackground> OnFinishedEffect;

    public void StartEffect(float duration, float scale, float delay = 0f)
    {
        this.duration = duration;
        this.scale = scale;
        this.delay = delay;

        // Scales from 0.2 to the given uniform scale over the duration after the delay, following
        // the inspector curve; the object is set to 0.2 at once, before the tween's first update.
        TweenScale tweenScale = TweenScale.Begin(gameObject, this.duration, new Vector3(this.scale, this.scale, this.scale));
        tweenScale.delay = this.delay;
        tweenScale.from = new Vector3(0.2f, 0.2f, 0.2f);
        LocalScale = tweenScale.from;
        tweenScale.animationCurve = curve;
        tweenScale.AddOnFinished(new EventDelegate(FinishEffect));

        // Fired immediately; the finished event comes later from the tween's callback.
        if (OnStartedEffect != null)
            OnStartedEffect(this);
    }

    public void FinishEffect()
    {
        if (OnFinishedEffect != null)
            OnFinishedEffect(this);
    }

    private void OnDestroy()
    {
        // Drops all subscribers when the object is destroyed.
        OnStartedEffect = null;
        OnFinishedEffect = null;
    }
}
