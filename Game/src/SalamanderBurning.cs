/*
 * Runs a passive burning aura. Init starts a lazily created timer with infinite duration, and each
 * second tick runs SetDamage. Only while the ability is upgraded and the owner is alive, SetDamage
 * hits every enemy within Parameters.Radius for owner damage times DamageCoef and plays two
 * effects on each. Run always returns false and Stop does nothing, so this ability is never cast
 * or halted through them. Destroy releases the timer, and the displayed effect follows the
 * upgraded flag.
 */
using System;
using UnityEngine;

public class SalamanderBurning : AbilityBase, IDisplayedEffect
{
    #region Instance fields

    private Timer activeTimer;
    /// <summary>
    /// This prefab is optional; PlayEffect spawns nothing when it is unset.
    /// </summary>
    [SerializeField]
    private GamePlayEffect hitEffectTemplate;

    #endregion
    #region Instance properties

    private Timer ActiveTimer
    {
        get
        {
            if (activeTimer == null)
            {
                activeTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(this.gameObject);

                // Removing first keeps exactly one SetDamage subscription on the new timer.
                activeTimer.OnSecondTick -= SetDamage;
                activeTimer.OnSecondTick += SetDamage;
            }

            return activeTimer;
        }
    }
    #endregion
    #region Interface properties
    public override AttackTypeEnum Type     { get { return AttackTypeEnum.Default; } }
    public string EffectIconName            { get { return "effect_icon_burning"; } }
    public bool   EffectIsActive            { get { return upgraded; } }
    public string EffectName                { get { return "DisplayedEffect_Salamander_Burning_name"; } }
    #endregion
    #region Instance methods

    public override void Init(Hero owner, string levelData)
    {
        base.Init(owner, levelData);

        // The infinite duration keeps the timer ticking for the ability's lifetime; SetDamage
        // decides on each tick whether to hit.
        ActiveTimer.StartTimer(float.PositiveInfinity);
    }

    public override bool Run()
    {
        return false;
    }

    public override void Stop()
    {

    }

    public override void Destroy()
    {
        Destroy(activeTimer);
        activeTimer = null;
        base.Destroy();
    }

    private void SetDamage()
    {
        if (owner != null && !owner.IsDeath && upgraded)
        {
            var parameters  = Parameters;
            var enemies     = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(owner.Position, parameters.Radius);

            foreach (var enemy in enemies)
            {
                // Damage is read from the owner on every tick, so a change to the owner's Damage
                // applies from the next second.
                SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, Owner.Damage * parameters.DamageCoef);
                PlayEffect(enemy);
                SingletonMonoBehaviour<GamePlayEffectsManager>.Instance.PlayEffect(Vector3.zero, GamePlayEffectType.BurningEnemy, enemy.CachedTransform);
            }
        }
    }

    private void PlayEffect(GamePerson target)
    {
        if (hitEffectTemplate == null)
            return;

        // The effect is spawned from the pool at the target's title bar pivot, then moved to the
        // target's position before Init(1f) and Play.
        var effect = ObjectPoolController.Instantiate(hitEffectTemplate.gameObject, target.titleBarPivot.position, Quaternion.identity).GetComponent<GamePlayEffect>();
        effect.transform.position = target.Position;
        effect.Init(1f);
        effect.Play();
    }

    #endregion
}
