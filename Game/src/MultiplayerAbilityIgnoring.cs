/*
 * An ability whose owner side spends mana and adds a MultiplayerOwnerEffectIgnoring built from
 * ownerSpeedCoef to the hero, then starts the cooldown when the effect timer ends. The opponent
 * side adds MultiplayerOpponentEffectIgnoring to the hero and shows a visual over every enemy. It
 * subscribes to enemy spawns, so enemies that appear during the effect get the visual for only the
 * remaining time. The spawn subscription is removed when the opponent timer times out.
 */
using UnityEngine;

public class MultiplayerAbilityIgnoring : MultiplayerAbilityBase
{
    [SerializeField]
    float ownerSpeedCoef = 0.5f;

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
        HeroManager.CurrentHero.AddEffect(new MultiplayerOwnerEffectIgnoring(LifeTime, ownerSpeedCoef));
        GamePlayEffectsManager.Instance.PlayEffect(new Vector3(0f, 0.1f, 0f), GamePlayEffectType.IgnotingHero, HeroManager.CurrentHero.CachedTransform, LifeTime, HeroManager.CurrentHero);
        OwnerEffectTimer.StartTimer(LifeTime);
        OwnerEffectTimer.OnTimeOutTick -= DeactivateOwnerEffect;
        OwnerEffectTimer.OnTimeOutTick += DeactivateOwnerEffect;
        OwnerEffectActivated();
    }

    void DeactivateOwnerEffect(Timer timer)
    {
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
        HeroManager.CurrentHero.AddEffect(new MultiplayerOpponentEffectIgnoring(LifeTime));
        // Covers only the enemies present at activation; later spawns are handled by
        // EnemySpawnedForOpponentEffect.
        Enemy[] enemies = EnemyManager.Instance.EnemiesInGame;
        foreach (Enemy enemy in enemies)
        {
            GamePlayEffectsManager.Instance.PlayEffect(Vector3.zero, GamePlayEffectType.IgnoringMobs, enemy.infoBarPivot, LifeTime, enemy);
        }
        // Removing the handler before adding it prevents a double subscription, which would play
        // two visuals per spawn if the ability is run again.
        EnemyManager.OnEnemySpawned -= EnemySpawnedForOpponentEffect;
        EnemyManager.OnEnemySpawned += EnemySpawnedForOpponentEffect;
        OpponentEffectTimer.StartTimer(LifeTime);
        OpponentEffectTimer.OnTimeOutTick -= DeactivateOpponentEffect;
        OpponentEffectTimer.OnTimeOutTick += DeactivateOpponentEffect;
        OpponentEffectActivated();
    }

    /// <summary>
    /// The IsStarted check keeps the handler inert if the effect was ended through Stop(), which
    /// does not unsubscribe it. The visual's duration is the time left, for example LifeTime 10
    /// minus an accumulator of 4 gives 6 seconds.
    /// </summary>
    void EnemySpawnedForOpponentEffect(Enemy enemy)
    {
        if (OpponentEffectTimer.IsStarted)
        {
            GamePlayEffectsManager.Instance.PlayEffect(Vector3.zero, GamePlayEffectType.IgnoringMobs, enemy.infoBarPivot, LifeTime - OpponentEffectTimer.TimeOutAccumulator, enemy);
        }
    }

    void DeactivateOpponentEffect(Timer timer)
    {
        // The handler is unsubscribed before the timer stops, so enemies spawning after the
        // timeout get no visual.
        EnemyManager.OnEnemySpawned -= EnemySpawnedForOpponentEffect;
        OpponentEffectTimer.StopTimer();
        OpponentEffectDeactivated();
    }
    #endregion
}
