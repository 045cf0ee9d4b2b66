/*
 * An ability whose owner side spends mana and gives the current hero a
 * MultiplayerOwnerEffectCreation for LifeTime seconds, plays a visual, and runs the owner effect
 * timer. When that timer times out, the cooldown starts. The opponent side adds a
 * MultiplayerOpponentEffectCreation built from the two decrement fields, with no mana charge and
 * no cooldown.
 */
using UnityEngine;

public class MultiplayerAbilityCreation : MultiplayerAbilityBase
{
    [SerializeField]
    float ownerAbilityCooldownIncrement = 2f;
    [SerializeField]
    float opponentAttackSpeedDecrement = 4f;
    [SerializeField]
    float opponentManaCostDecrement = 4f;

    /// <summary>
    /// Tied to the owner effect timer, so CanActive rejects a second OwnerRun while the effect is
    /// running.
    /// </summary>
    public override bool IsActive { get { return OwnerEffectTimer.IsStarted; } }

    public override void OwnerRun()
    {
        if (!CanActive)
        {
            return;
        }
        // CanActive already required a non-null hero through EnoughMana, so the mana is debited
        // before the effect is applied.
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
        HeroManager.CurrentHero.AddEffect(new MultiplayerOwnerEffectCreation(LifeTime, ownerAbilityCooldownIncrement));
        GamePlayEffectsManager.Instance.PlayEffect(new Vector3(0f, 2f, 0f), GamePlayEffectType.CreationHero, HeroManager.CurrentHero.CachedTransform, LifeTime, HeroManager.CurrentHero);
        OwnerEffectTimer.StartTimer(LifeTime);
        // Removing the handler before adding it keeps exactly one subscription across repeated
        // activations of the same timer.
        OwnerEffectTimer.OnTimeOutTick -= DeactivateOwnerEffect;
        OwnerEffectTimer.OnTimeOutTick += DeactivateOwnerEffect;
        OwnerEffectActivated();
    }

    /// <summary>
    /// The effect stops and the cooldown starts in the same call, so CanActive stays false from
    /// activation until the cooldown times out.
    /// </summary>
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
        HeroManager.CurrentHero.AddEffect(new MultiplayerOpponentEffectCreation(LifeTime, opponentAttackSpeedDecrement, opponentManaCostDecrement));
        GamePlayEffectsManager.Instance.PlayEffect(new Vector3(0f, 2f, 0f), GamePlayEffectType.CreationMobs, HeroManager.CurrentHero.CachedTransform, LifeTime, HeroManager.CurrentHero);
        OpponentEffectTimer.StartTimer(LifeTime);
        OpponentEffectTimer.OnTimeOutTick -= DeactivateOpponentEffect;
        OpponentEffectTimer.OnTimeOutTick += DeactivateOpponentEffect;
        OpponentEffectActivated();
    }

    /// <summary>
    /// The opponent side ends without starting any cooldown.
    /// </summary>
    void DeactivateOpponentEffect(Timer timer)
    {
        OpponentEffectTimer.StopTimer();
        OpponentEffectDeactivated();
    }
    #endregion
}
