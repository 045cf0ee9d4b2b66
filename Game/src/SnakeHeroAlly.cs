/*
 * A Snake ally hero with no extra effects or movement rules.
 */
using UnityEngine;

public class SnakeHeroAlly : Ally
{
    #region Getters and setters
    public override HeroType Type { get { return HeroType.Snake; } }
    #endregion  
}
