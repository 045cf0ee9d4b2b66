/*
 * A MovementAgent that never travels: it reports zero speed, gives Position as its destination,
 * refuses every destination request and skips the base per-frame update.
 */
using UnityEngine;

public class StationaryMovementAgent : MovementAgent
{
    public override float CurrentSpeed
    {
        get { return 0.0f; }
    }

    public override Vector3 Destination
    {
        get { return Position; }
    }

    public override float Speed
    {
        get
        {
            return 0.0f;
        }
        set
        {
            // Writes still go to the base speed component, even though the getter always reports
            // 0.
            base.Speed = value;
        }
    }

    public override bool SetDestination(Vector3 position)
    {
        return false;
    }

    public override bool SetWalkableDestination(Vector3 position)
    {
        return false;
    }

    protected override void Update()
    {
    }
}
