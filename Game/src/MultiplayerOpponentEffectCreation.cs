/*
 * While it is active, it lowers attack speed and sets the static Hero.manaCostCoef to 1/decrement,
 * which End restores to 1. Being static, the coefficient is shared by every Hero instance.
 */
using UnityEngine;

public class MultiplayerOpponentEffectCreation : EffectByTimerWithValue, IDisplayedEffect
{
    private float decrement;

    public MultiplayerOpponentEffectCreation(float duration, float coef, float decrement)
    {
        this.duration = duration;
        this.decrement = decrement;
        this.value = coef;
    }

    public string EffectIconName
    {
        get { return "effect_icon_ability_creation"; }
    }

    public bool EffectIsActive
    {
        get { return Timer.IsStarted; }
    }

    public string EffectName
    {
        get { return "DisplayedEffect_MultiplayerCreation_Opponent_name".Localized(); }
    }

    public override void Start(GamePerson owner)
    {
        base.Start(owner);
        Hero.manaCostCoef = 1 / decrement;
    }

    public override void End(GamePerson owner)
    {
        base.End(owner);
        Hero.manaCostCoef = 1;
    }

    public override float GetAttackSpeed(float baseValue)
    {
        // For example, value 2 on base 1 gives -(1 - 0.5) = -0.5.
        return Timer.IsStarted ? -(baseValue * (1 - 1 / value)) : 0;
    }
}
