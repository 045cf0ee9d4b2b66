/// <summary>
/// Active ability that plays the owner's third attack animation when CanActive holds and the owner
/// is alive.
/// </summary>
public class AllyLionSmashingBlades : AllyAbilityBase 
{
    public override AttackTypeEnum Type { get { return AttackTypeEnum.Third; } }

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
