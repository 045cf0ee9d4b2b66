/*
 * Lets an enemy switch between steering-driven and manually lerped movement. Every override checks
 * moveControlType. In Pathfinding mode it defers to PathfindingMovementAgent; in Manual mode it
 * calls the BaseMovementAgent Superbase* methods, which skip the pathfinding layer. In Manual mode
 * the proxy is lerped in FixedUpdate as in the base class; in Pathfinding mode the steering
 * components move it. InitPathfindingMoveControlType restarts steering toward the stored
 * destination, and InitManualMoveControlType halts both steering components.
 */
using UnityEngine;

public class EnemyMovementAgent : PathfindingMovementAgent
{
    public enum MoveControlType
    {
        Pathfinding,
        Manual
    }

    [SerializeField]
    private MoveControlType moveControlType;

    public override float CurrentSpeed
    {
        get
        {
            // Pathfinding mode reports the steering unit's live speed; Manual mode reports the
            // value last stored by UpdateProxyPosition.
            return moveControlType.Equals(MoveControlType.Pathfinding) ? ProxySteerableUnit.speed : currentSpeed;
        }
    }

    public override float Speed
    {
        get
        {
            return moveControlType.Equals(MoveControlType.Pathfinding) ? ProxySpeed.Speed : speed;
        }

        set
        {
            // Writing both the field and the OneSpeed component keeps the value intact when the
            // mode later switches.
            ProxySpeed.Speed = speed = float.IsNaN(value) ? 0.0f : value;
        }
    }
    
    protected override void Update()
    {
        if (moveControlType.Equals(MoveControlType.Pathfinding))
        {
            base.Update();
        }
        else
        {
            // Manual mode skips the pathfinding Update, so the throttle timer and steering
            // resume/wait are not run, but the avatar still follows the proxy.
            SuperbaseUpdate();
        }
    }

    protected override void FixedUpdate()
    {
        // In Pathfinding mode nothing runs here, matching the empty FixedUpdate of the pathfinding
        // agent.
        if(moveControlType.Equals(MoveControlType.Manual))
        {
            SuperbaseFixedUpdate();
        }
    }

    public void InitPathfindingMoveControlType()
    {
        moveControlType = MoveControlType.Pathfinding;
        // Steering is sent to the destination stored while in Manual mode.
        ProxySteerForPath.MoveTo(destination, false);
    }

    public void InitManualMoveControlType()
    {
        moveControlType = MoveControlType.Manual;
        ProxySteerForPath.Stop();
        ProxySteerableUnit.Stop();
    }

    protected override void MoveTo(Vector3 position)
    {
        if (moveControlType.Equals(MoveControlType.Pathfinding))
        {
            base.MoveTo(position);
        }
        else
        {
            SuperbaseMoveTo(position);
        }
    }

    public override bool MoveToDestination(Vector3 position)
    {
        if (moveControlType.Equals(MoveControlType.Pathfinding))
        {
            return base.MoveToDestination(position);
        }
        
        // Manual mode has no 0.3 s throttle and no same-destination check, so this always accepts
        // the move.
        MoveTo(position);
        return true;
    }

    public override bool MoveToWalkableDestination(Vector3 position)
    {
        // Manual mode skips the walkable-cell lookup and uses the position as given.
        return moveControlType.Equals(MoveControlType.Pathfinding)
                ? base.MoveToWalkableDestination(position)
                : MoveToDestination(position);
    }

    public override bool BlinkTo(Vector3 position)
    {
        if (moveControlType.Equals(MoveControlType.Pathfinding))
        {
            return base.BlinkTo(position);
        }

        SuperbaseBlinkTo(position);
        return true;
    }

    public override void Pause()
    {
        if (moveControlType.Equals(MoveControlType.Pathfinding))
        {
            base.Pause();
        }
        else
        {
            // Manual pause sets the flag only; no steering component is involved.
            isPaused = true;
        }
    }

    public override void Resume()
    {
        if (moveControlType.Equals(MoveControlType.Pathfinding))
        {
            base.Resume();
        }
        else
        {
            isPaused = false;
        }
    }

    public override void Stop()
    {
        if (moveControlType.Equals(MoveControlType.Pathfinding))
        {
            base.Stop();
        }
        else
        {
            SuperbaseStop();
        }
    }
}
