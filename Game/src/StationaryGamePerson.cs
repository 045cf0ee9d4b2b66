/*
 * A GamePerson whose Start, ShowInfo and DestroySelf overrides are empty, so those calls do
 * nothing for it.
 */
using System.Collections.Generic;
using UnityEngine;

public class StationaryGamePerson : GamePerson
{
    protected override void Start()
    {
    }

    public override PersonType PersonType
    {
        get { throw new System.NotImplementedException(); }
    }

    protected override void ShowInfo(string text, System.Collections.Hashtable properties)
    {
    }

    public override GamePerson GetMovementTarget(List<GamePerson> targets)
    {
        // Picks the first candidate, so the list must be non-empty.
        return targets[0];
    }

    public override void DestroySelf()
    {
    }
}
