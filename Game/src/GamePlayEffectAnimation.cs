/*
 * Plays a legacy Animation in step with the particle effect. Pause stops the animation before the
 * base deactivates the object, and Resume replays it after reactivation.
 */
using UnityEngine;

public class GamePlayEffectAnimation : GamePlayEffectForHero
{
    [SerializeField]
    private Animation effectAnimation;

    public override void Play()
    {
        base.Play();
        this.effectAnimation.Play();
    }

    public override void Pause()
    {
        this.effectAnimation.Stop();
        base.Pause();
    }

    public override void Resume()
    {
        Debug.Log("Resume");
        base.Resume();
        this.effectAnimation.Play();
    }

    public override void Stop()
    {
        this.effectAnimation.Stop();
        base.Stop();
    }
}
