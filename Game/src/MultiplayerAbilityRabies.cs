/*
 * An ability that affects both the hero and the enemies. On the owner side, after mana is debited,
 * the hero gets MultiplayerOwnerEffectRabies and each enemy gets a MultiplayerEffectDodgeChance,
 * both lasting LifeTime. On the opponent side, the hero gets MultiplayerOpponentEffectRabies and
 * each enemy gets a MultiplayerEffectCriticalDamage plus a visual. Both sides subscribe to enemy
 * spawns, so late enemies receive the same effect with only the remaining duration. The
 * subscription is dropped when that side's timer times out, and only the owner side then starts
 * the cooldown.
 */
using UnityEngine;

public class MultiplayerAbilityRabies : MultiplayerAbilityBase
{
    [SerializeField]
    float opponentEnemiesCriticalDamageChance = 3f;
    [SerializeField]
    float opponentEnemiesCriticalChance = 0.3f;
    /// <summary>
    /// Passed as the second argument of each MultiplayerEffectDodgeChance on the owner side.
    /// </summary>
    [SerializeField]
    float ownerEnemiesDodgeChance = 0.5f;

    public override bool IsActive { get { return OwnerEffectTimer.IsStarted; } }

    public override void OwnerRun()
    {
        if (!CanActive)
        {
            return;
        }
        HeroManager.CurrentHero.DebitMana(ManaCost);
        ActivateOwnerEffect();
    }

    public override void OpponentRun()
    {
        ActivateOpponentEffect();
    }

    #region Owner
    void ActivateOwnerEffect()
    {
        if (HeroManager.CurrentHero == null)
        {
            return;
        }
        HeroManager.CurrentHero.AddEffect(new MultiplayerOwnerEffectRabies(LifeTime));
        // Only enemies alive at this moment are handled here; the spawn handler covers the rest.
        Enemy[] enemies = EnemyManager.Instance.EnemiesInGame;
        foreach (Enemy enemy in enemies)
        {
            enemy.AddEffect(new MultiplayerEffectDodgeChance(LifeTime, ownerEnemiesDodgeChance));
        }
        GamePlayEffectsManager.Instance.PlayEffect(new Vector3(0f, 2f, 0f), GamePlayEffectType.RageHero, HeroManager.CurrentHero.CachedTransform, LifeTime, HeroManager.CurrentHero);
        // Removing the handler before adding it keeps a single subscription, so a new enemy never
        // receives two dodge effects from repeated activations.
        EnemyManager.OnEnemySpawned -= EnemySpawnedForOwnerEffect;
        EnemyManager.OnEnemySpawned += EnemySpawnedForOwnerEffect;
        OwnerEffectTimer.StartTimer(LifeTime);
        OwnerEffectTimer.OnTimeOutTick -= DeactivateOwnerEffect;
        OwnerEffectTimer.OnTimeOutTick += DeactivateOwnerEffect;
        OwnerEffectActivated();
    }

    /// <summary>
    /// Applies the dodge effect only while the owner timer runs. Its duration is what is left, for
    /// example LifeTime 10 minus an accumulator of 7.5 gives 2.5 seconds, so it ends together with
    /// the others.
    /// </summary>
    void EnemySpawnedForOwnerEffect(Enemy enemy)
    {
        if (OwnerEffectTimer.IsStarted)
        {
            enemy.AddEffect(new MultiplayerEffectDodgeChance(LifeTime - OwnerEffectTimer.TimeOutAccumulator, ownerEnemiesDodgeChance));
        }
    }

    /// <summary>
    /// Unsubscribes first so no spawn between here and the timer stop gets a fresh effect. It then
    /// starts the cooldown, as the other abilities do.
    /// </summary>
    void DeactivateOwnerEffect(Timer timer)
    {
        EnemyManager.OnEnemySpawned -= EnemySpawnedForOwnerEffect;
        OwnerEffectTimer.StopTimer();
        OwnerEffectDeactivated();
        CooldownTimer.StartTimer(coolDownTime);
        OwnerCooldownStarted();
    }
    #endregion

    #region Opponent
    void ActivateOpponentEffect()
    {
        if (HeroManager.CurrentHero == null)
        {
            return;
        }
        HeroManager.CurrentHero.AddEffect(new MultiplayerOpponentEffectRabies(LifeTime));
        Enemy[] enemies = EnemyManager.Instance.EnemiesInGame;
        foreach (Enemy enemy in enemies)
        {
            // Each existing enemy gets both the stat effect and its visual, both for the full
            // LifeTime.
            enemy.AddEffect(new MultiplayerEffectCriticalDamage(LifeTime, opponentEnemiesCriticalChance, opponentEnemiesCriticalDamageChance));
            GamePlayEffectsManager.Instance.PlayEffect(Vector3.zero, GamePlayEffectType.RageMobs, enemy.infoBarPivot, LifeTime, enemy);
        }
        EnemyManager.OnEnemySpawned -= EnemySpawnedForOpponentEffect;
        EnemyManager.OnEnemySpawned += EnemySpawnedForOpponentEffect;
        OpponentEffectTimer.StartTimer(LifeTime);
        OpponentEffectTimer.OnTimeOutTick -= DeactivateOpponentEffect;
        OpponentEffectTimer.OnTimeOutTick += DeactivateOpponentEffect;
        OpponentEffectActivated();
    }

    void EnemySpawnedForOpponentEffect(Enemy enemy)
    {
        if (OpponentEffectTimer.IsStarted)
        {
            // The effect and the visual use the same remaining time, so a late enemy's critical
            // effect and its visual expire together.
            enemy.AddEffect(new MultiplayerEffectCriticalDamage(LifeTime - OpponentEffectTimer.TimeOutAccumulator, opponentEnemiesCriticalChance, opponentEnemiesCriticalDamageChance));
            GamePlayEffectsManager.Instance.PlayEffect(Vector3.zero, GamePlayEffectType.RageMobs, enemy.infoBarPivot, LifeTime - OpponentEffectTimer.TimeOutAccumulator, enemy);
        }
    }

    /// <summary>
    /// Only the spawn subscription and the timer are ended here. The effects already on enemies
    /// expire on their own duration.
    /// </summary>
    void DeactivateOpponentEffect(Timer timer)
    {
        EnemyManager.OnEnemySpawned -= EnemySpawnedForOpponentEffect;
        OpponentEffectTimer.StopTimer();
        OpponentEffectDeactivated();
    }
    #endregion
}
