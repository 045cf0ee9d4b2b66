/*
 * A Bear ally hero that, besides Idle and Walk, may also move while the animator plays ability
 * number 2, so that ability does not root it in place.
 */
using UnityEngine;

public class BearHeroAlly : Ally
{
    #region MonoBehaviour functions
    #endregion
    #region Getters and setters
    public override HeroType Type { get { return HeroType.Bear; } }
    public override bool CanMove { get { return Animator.CurrentState.Equals(State.Idle) || Animator.CurrentState.Equals(State.Walk)
                                                 || (Animator.CurrentState.Equals(State.Ability) && Animator.AbilityNumber == 2); } }
    #endregion
}
