/// <summary>
/// Active ability that plays the owner's second attack animation when CanActive holds and the owner
/// is alive.
/// </summary>
public class AllyLionRoundKick : AllyAbilityBase
{
    public override AttackTypeEnum Type { get { return AttackTypeEnum.Second; } }

    public override bool IsActive { get { return false; } }

    public override bool Run()
    {
        if (!CanActive || owner.IsDeath)
        {
            return false;
        }
        StartAnimation(Type);
        return true;
    }

    public override void Stop()
    {
    }
}
