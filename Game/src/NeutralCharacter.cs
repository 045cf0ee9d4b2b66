using UnityEngine;


/// <summary>
/// Adds no members to BaseCharacter; only the type itself differs.
/// </summary>
public class NeutralCharacter : BaseCharacter
{
    public NeutralCharacter()
    {
    }
}
