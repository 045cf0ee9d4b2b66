/// <summary>
/// Passive resist bonus that applies only when upgraded; Run never activates it.
/// </summary>
public class LionProtectionAura : AbilityBase, IDisplayedEffect
{
    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type
    {
        get { return AttackTypeEnum.Default; }
    }

    public string EffectIconName { get { return "effect_icon_aura_protection"; } }

    /// <summary>
    /// Shown only while the ability is both active and upgraded.
    /// </summary>
    public bool EffectIsActive { get { return IsActive && upgraded; } }

    public string EffectName { get { return "DisplayedEffect_Lion_ProtectionAura_name"; } }


    public override float GetPhysicsResist(float basePhysicsResist)
    {
        // Returns 0 when not upgraded. E.g. base 40 with PhysicsResistCoef 0.2 gives 8.
        return upgraded ? basePhysicsResist * Parameters.PhysicsResistCoef : 0;
    }

    public override float GetMagicResist(float baseMagicResist)
    {
        return upgraded ? baseMagicResist * Parameters.MagicResistCoef : 0;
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
