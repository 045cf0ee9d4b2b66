/*
 * Slows its owner's movement and scales attack speed with no timer, so the modifiers last until
 * the effect is removed. A particle effect tracks the owner on each Update and is destroyed on End
 * or on the owner's death.
 */
using UnityEngine;
using System;

public class EffectSpiderStickyCobwebs : EffectBase
{
    private float movementSlowdown;
    private float attackSlowdown;

    private AbilitiesParticleSystem visualEffect;

    public EffectSpiderStickyCobwebs(float movementKoef, float attackKoef, AbilitiesParticleSystem vfx)
    {
        visualEffect = vfx;
        movementSlowdown = movementKoef;
        attackSlowdown = attackKoef;
    }

    public override void Start(GamePerson owner)
    {
        owner.OnDeath -= OwnerDead;
        owner.OnDeath += OwnerDead;
        visualEffect.Play();
    }

    public override void Update(GamePerson owner)
    {
        visualEffect.Position = owner.Position;
    }

    public override void End(GamePerson owner)
    {
        DestroyEffect();
    }

    public override EffectBase ContainerWillBeChanged(EffectBase effect)
    {
        // When a second cobweb of exactly this type arrives, its End is called to destroy its
        // particle effect, and null is returned; End(null) works because DestroyEffect never reads
        // the owner.
        if (effect.GetType().Equals(GetType()))
        {
            effect.End(null);
            return null;
        }
        return effect;
    }

    public override float GetMoveSpeed(float baseValue)
    {
        return -(baseValue * movementSlowdown);
    }

    public override float GetAttackSpeed(float baseValue)
    {
        return baseValue * attackSlowdown;
    }

    private void OwnerDead(GamePerson person)
    {
        person.OnDeath -= OwnerDead;
        DestroyEffect();
        OnRemoveEffectEvent();
    }

    private void DestroyEffect()
    {
        visualEffect.Stop();
        GameObject.Destroy(visualEffect.gameObject);
    }
}
