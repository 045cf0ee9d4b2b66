/*
 * A bear hero that turns animator callbacks and ability changes into particle effects and limits
 * when it may move. Start subscribes three custom animator events to the whirlwind, rage and quake
 * effects. AbilitiesChanged matches the changed ability's id against each effect's AbilityID to
 * play or stop that effect. A tapped ground point breaks an attack in some states, drops any chase
 * target and stores the point in the mind's memory for the movement logic.
 */
using UnityEngine;

public class BearHero : Hero
{
    #region Fieds

    [SerializeField]
    AbilitiesParticleSystem
        slidingKickEffect,
        whirWindEffect,
        rageEffect,
        quakeEffect;

    #endregion

    public override HeroType Type
    {
        get { return HeroType.Bear; }
    }

    public override bool CanMove
    {
        get
        {
            // Movement needs ManualLockMove off and the animator in Idle or Walk, or in Ability
            // with AbilityNumber 2, so the bear can keep walking during that one ability.
            return !ManualLockMove && (Animator.CurrentState.Equals(State.Idle) || Animator.CurrentState.Equals(State.Walk) ||
                (Animator.CurrentState.Equals(State.Ability) && Animator.AbilityNumber == 2));
        }
    }

    #region IGamePersonParameters

    protected override void Start()
    {
        base.Start();

        this.Animator.OnCustomTwoCallEffect += StartWirWhindEffect;
        this.Animator.OnCustomOneCallEffect += StartRageEffect;
        this.Animator.OnCustomThreeCallEffect += StartQuakeEffect;
    }
    protected virtual void StartWirWhindEffect()
    {
        this.ActivateEffect(whirWindEffect);
    }
    protected virtual void StartRageEffect()
    {
        this.ActivateEffect(rageEffect);
    }
    protected virtual void StartQuakeEffect()
    {
        this.ActivateEffect(quakeEffect);
    }

    #region Abilities

    protected override void AbilitiesChanged(AbilityBase ability)
    {
        base.AbilitiesChanged(ability);

        // The branches form an else-if chain, so only the first matching id acts. Whirlwind
        // follows IsActive both ways. Rage is only stopped here, since its start comes from the
        // animator callback. Sliding kick is activated on every change at level above zero.
        if (ability.Id.Equals(whirWindEffect.AbilityID))
        {
            if (ability.IsActive)
            {
                whirWindEffect.Play();
            }
            else
            {
                whirWindEffect.Stop();
            }
        }
        else if (ability.Id.Equals(this.rageEffect.AbilityID) && !ability.IsActive)
        {
            this.rageEffect.Stop();
        }
        else if (ability.Id.Equals(this.slidingKickEffect.AbilityID) && ability.Level > 0)
        {
            ActivateEffect(this.slidingKickEffect);
        }
    }

    #endregion

    protected override void SetTouchedDestination(Vector3 walkablePosition)
    {
        // The attack is broken only when the state is not Ability and AbilityNumber is also not 2.
        if (!Animator.CurrentState.Equals(State.Ability) && Animator.AbilityNumber != 2)
        {
            this.Animator.BreakAttack();
        }

        // The chase target is cleared before the point is stored, so the hero walks to the point
        // instead of pursuing someone.
        this.ClearAimOfPersecution();
        this.Mind.Memory.SetItem("pointOfMovement", walkablePosition);
    }
    #endregion
}
