/*
 * Stuns its owner while the inherited timer runs. Start switches the owner's animator to the stun
 * state and plays a stun visual on the owner's transform for the effect's duration; End stops that
 * visual and switches the animator back. If the owner dies first, OwnerKilled turns the stun
 * animation off and stops the timer. Only Hero, Ally and Enemy owners get animator changes,
 * checked in that order, and any other person gets only the visual.
 */
using UnityEngine;

public class EffectStun : EffectByTimer, IDisplayedEffect
{
    private GamePlayEffect runnedStunFX;

    public EffectStun(float duration)
    {
        this.duration = duration;
    }

    public string EffectIconName
    {
        get { return "effect_icon_stunning"; }
    }

    public bool EffectIsActive
    {
        get { return true; }
    }

    public string EffectName
    {
        get { return "DisplayedEffect_Stun_name"; }
    }

    public override bool IsStun
    {
        get
        {
            return Timer.IsStarted;
        }
    }

    public override void Start(GamePerson owner)
    {
        base.Start(owner);

        if (owner is Hero)
        {
            (owner as Hero).Animator.TurnOnStun();
        }
        else if (owner is Ally)
        {
            (owner as Ally).Animator.TurnOnStun();
        }
        else if (owner is Enemy)
        {
            (owner as Enemy).Animator.TurnOnStun();
        }

        owner.OnDeath -= OwnerKilled;
        owner.OnDeath += OwnerKilled;

        // The handle returned here is the one End passes to StopEffect.
        runnedStunFX = SingletonMonoBehaviour<GamePlayEffectsManager>.Instance.PlayEffect(Vector3.zero, GamePlayEffectType.Stun, owner.CachedTransform, duration, owner);
    }

    public override void End(GamePerson owner)
    {
        SingletonMonoBehaviour<GamePlayEffectsManager>.Instance.StopEffect(runnedStunFX);

        if (owner is Hero)
        {
            (owner as Hero).Animator.TurnOffStun();
        }
        else if (owner is Ally)
        {
            (owner as Ally).Animator.TurnOffStun();
        }
        else if (owner is Enemy)
        {
            (owner as Enemy).Animator.TurnOffStun();
        }

        owner.OnDeath -= OwnerKilled;
        base.End(owner);
    }

    private void OwnerKilled(GamePerson person)
    {
        if (person is Hero)
        {
            (person as Hero).Animator.TurnOffStun();
        }
        else if (person is Ally)
        {
            (person as Ally).Animator.TurnOffStun();
        }
        else if (person is Enemy)
        {
            (person as Enemy).Animator.TurnOffStun();
        }

        person.OnDeath -= OwnerKilled;
        StopEffect(Timer);
    }
}
