/*
 * Poisons its owner with periodic magic damage and, when the owner dies, explodes to damage every
 * enemy within a radius of the body. It makes its own timer on a new GameObject, starts it in
 * Start and ties it to SetDamage, while a smoke particle system follows the owner through Update.
 * On death, OwnerDead plays the explosion, hits the nearby enemies, destroys the smoke and the
 * timer object, and then raises the removal event; End only stops the smoke.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class EffectSpiderPoisonBomb : EffectBase
{
    private float radiusOfExplosion;
    private float damageOfExplosion;
    private float periodicDamage;

    private GamePerson agressor;

    private AbilitiesParticleSystem smoke;
    private AbilitiesParticleSystem explosionEffectTemplate;

    public EffectSpiderPoisonBomb(float radius, float damageOfExplosion, float periodicDamage,
        GamePerson agressor, AbilitiesParticleSystem smoke, AbilitiesParticleSystem explosion)
    {
        radiusOfExplosion = radius;
        this.damageOfExplosion = damageOfExplosion;
        this.periodicDamage = periodicDamage;

        this.agressor = agressor;

        this.smoke = smoke;
        explosionEffectTemplate = explosion;

        properties = new Hashtable();
        properties.Add("forced", true);
        properties.Add("passive", true);
    }

    private Timer timer;
    private GameObject timerObject;
    private GamePerson owner;
    private Hashtable properties;
    
    protected Timer Timer
    {
        get
        {
            // Created on first access from a new GameObject kept in timerObject, so DestroyEffect
            // can destroy it; Start makes that first access, so later reads reuse the same timer.
            return timer ?? (timer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(timerObject = new GameObject(), false));
        }
    }

    public override void Start(GamePerson owner)
    {
        this.owner = owner;
        this.owner.OnDeath -= OwnerDead;
        this.owner.OnDeath += OwnerDead;
        Timer.StartTimer();
        Timer.OnSecondTick -= SetDamage;
        Timer.OnSecondTick += SetDamage;

        smoke.Play();
    }

    public override void Update(GamePerson owner)
    {
        smoke.Position = owner.Position;
    }

    public override void End(GamePerson owner)
    {
        smoke.Stop();
    }

    public override EffectBase ContainerWillBeChanged(EffectBase effect)
    {
        // Returns null for an incoming effect of exactly this type and the effect itself
        // otherwise; because GetType is compared, subclasses count as different.
        return effect.GetType().Equals(GetType()) ? null : effect;
    }

    private void SetDamage()
    {
        SingletonMonoBehaviour<AttackManager>.Instance.Hit(agressor, owner, DamageTypeEnum.Magic, periodicDamage, null, null, properties);
    }

    private void OwnerDead(GamePerson person)
    {
        explosionEffectTemplate.Play();

        person.OnDeath -= OwnerDead;
        List<GamePerson> list = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(person.Position, radiusOfExplosion);

        // A pooled copy of the template is placed at the body, so each death gets its own
        // explosion instance.
        AbilitiesParticleSystem explosion = ObjectPoolController.Instantiate(explosionEffectTemplate.gameObject).GetComponent<AbilitiesParticleSystem>();
        explosion.Position = person.Position;
        explosion.Play();

        foreach (GamePerson enemy in list)
        {
            // Explosion hits pass no property table, unlike the periodic hits.
            SingletonMonoBehaviour<AttackManager>.Instance.Hit(agressor, enemy, DamageTypeEnum.Magic, damageOfExplosion, null, null);
        }
        DestroyEffect();
        OnRemoveEffectEvent();
    }

    private void DestroyEffect()
    {
        smoke.Stop();
        GameObject.Destroy(smoke.gameObject);
        Timer.OnSecondTick -= SetDamage;
        GameObject.Destroy(timerObject);
    }
}
