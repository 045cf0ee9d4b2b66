/// <summary>
/// Active ability that stops the owner's movement and plays its first attack animation when
/// CanActive holds and the owner is alive.
/// </summary>
public class AllyLionShieldImmortality : AllyAbilityBase
{
    public override AttackTypeEnum Type { get { return AttackTypeEnum.First; } }

    public override bool IsActive { get { return false; } }

    public override bool Run()
    {
        if (!CanActive || owner.IsDeath)
        {
            return false;
        }
        owner.StopMovement();
        StartAnimation(Type);
        return true;
    }

    public override void Stop()
    {
    }
}
