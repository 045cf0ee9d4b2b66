/// <summary>
/// Gargoyle enemy whose Type returns the EnemyType.Gargoyle name.
/// </summary>
public class Gargoyle : Enemy
{
    #region Properties

    public override string Type { get { return EnemyType.Gargoyle.ToString(); } }

    #endregion
}
