/// <summary>
/// Passive ability of Default type: Run reports success without any animation, and Stop does
/// nothing.
/// </summary>
public class AllyLionProtectionAura : AllyAbilityBase
{
    public override AttackTypeEnum Type { get { return AttackTypeEnum.Default; } }

    public override bool Run()
    {
        return true;
    }

    public override void Stop()
    {
    }
}
