/// <summary>
/// Skeleton enemy whose Type returns the EnemyType.Skeleton name.
/// </summary>
public class Skeleton : Enemy
{
    #region Properties

    public override string Type
    {
        get
        {
            return EnemyType.Skeleton.ToString();
        }
    }

    #endregion
}
