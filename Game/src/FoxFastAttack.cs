/// <summary>
/// Passive bonus. Run never activates it, and the speed values apply only when upgraded.
/// </summary>
public class FoxFastAttack : AbilityBase, IDisplayedEffect
{
    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type
    {
        get { return AttackTypeEnum.Default; }
    }

    public string EffectIconName { get { return "effect_icon_fast_attack"; } }

    public bool EffectIsActive { get { return upgraded; } }

    public string EffectName { get { return "DisplayedEffect_Fox_FastAttack_name"; } }


    public override float GetAttackSpeed(float baseAttackSpeed)
    {
        // Returns the scaled value when upgraded and 0 otherwise. E.g. base 1.2 with
        // AttackSpeedCoef 0.25 gives 0.3.
        return upgraded ? baseAttackSpeed * Parameters.AttackSpeedCoef : 0;
    }

    public override float GetMoveSpeed(float baseMoveSpeed)
    {
        return upgraded ? baseMoveSpeed * Parameters.MoveSpeedCoef : 0;
    }

    /// <summary>
    /// Выполняет команду активации способности, возвращает значение, указывающее прошло ли успешно выполнение команды
    /// </summary>
    public override bool Run()
    {
        return false;
    }

    public override void Stop()
    {
    }
}
