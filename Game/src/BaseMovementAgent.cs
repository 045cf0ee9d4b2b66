/*
 * Moves a visible avatar by making it follow a physics proxy that does the actual travelling.
 * While the agent is not stopped, each FixedUpdate lerps the proxy rigidbody toward destination.
 * Each Update lerps the avatar toward the proxy and turns it toward the proxy while CurrentSpeed
 * exceeds 0.1. Stop is called once the proxy comes within 0.5 units of destination. Moving lets
 * the proxy slide with rotation frozen and disables its dynamic obstacle; stopping or blinking
 * freezes the proxy fully and enables the obstacle. Subclasses override the virtual entry points
 * but can call the Superbase* methods to reach this base behaviour directly, skipping any
 * intermediate overrides.
 */
using UnityEngine;

public abstract class BaseMovementAgent : CachedMonoBehaviour
{
    public enum State
    {
        Stopped,
        Started,
        Paused,
    }

    /// <summary>
    /// Lerp fractions applied once per step, so the gap shrinks geometrically: a proxy 10 units
    /// from destination moves 2 units in one fixed step, then 1.6 in the next.
    /// </summary>
    private const float MOVE_PROXY_SAMPLE_FACTOR = 0.2f;
    private const float MOVE_AVATAR_SAMPLE_FACTOR = 0.3f;
    
    private const float ROTATE_AVATAR_SAMPLE_FACTOR = 0.1f;
    
    /// <summary>
    /// Compared against a squared distance, so the arrival radius is 0.5 units.
    /// </summary>
    private const float REACHED_CURRENT_DESTINATION_FILTER = 0.25f;
    
    /// <summary>
    /// Squared length, so the avatar is not turned when the proxy is within 0.1 units; this also
    /// keeps LookRotation away from a near-zero vector.
    /// </summary>
    private const float ROTATE_AVATAR_FILTER = 0.01f;
    
    /// <summary>
    /// The avatar is only rotated while CurrentSpeed is above this value, so it keeps its facing
    /// while standing still.
    /// </summary>
    private const float APPLY_ROTATE_AVATAR_SPEED_FILTER = 0.1f;

    [SerializeField]
    private bool isDebug;

    [SerializeField]
    protected Transform avatar;

    [SerializeField]
    protected Transform proxy;

    private Apex.WorldGeometry.DynamicObstacle proxyObstacle;

    private Rigidbody proxyRigidBody;

    private GamePerson person;

    protected Vector3 destination;

    protected float speed;

    protected float currentSpeed;

    protected bool isPaused,
                   isStopped;

    /// <summary>
    /// Fetched from the proxy on first use and cached; Release clears the cache so the next access
    /// fetches the component again.
    /// </summary>
    private Apex.WorldGeometry.DynamicObstacle ProxyObstacle
    {
        get
        {
            return proxyObstacle ?? (proxyObstacle = proxy.GetComponent<Apex.WorldGeometry.DynamicObstacle>());
        }
    }

    protected Rigidbody ProxyRigidBody
    {
        get
        {
            return proxyRigidBody ?? (proxyRigidBody = proxy.rigidbody);
        }
    }

    protected GamePerson Person
    {
        get
        {
            return person ?? (person = avatar.GetComponent<GamePerson>());
        }
    }

    public Vector3 AvatarPosition
    {
        get
        {
            return avatar.position;
        }
    }

    public Vector3 ProxyPosition
    {
        get
        {
            return ProxyRigidBody.position;
        }
    }

    /// <summary>
    /// Stopped takes precedence over Paused. Paused is also reported while the person cannot move,
    /// even if Pause was never called.
    /// </summary>
    public State CurrentMoveState
    {
        get
        {
            if (isStopped)
                return State.Stopped;

            if (isPaused || !Person.CanMove)
                return State.Paused;

            return State.Started;
        }
    }

    public virtual float CurrentSpeed
    {
        get
        {
            return currentSpeed;
        }
    }

    public virtual float Speed
    {
        get
        {
            return speed;
        }

        set
        {
            // NaN is stored as 0 so later speed math never sees NaN.
            speed = float.IsNaN(value) ? 0.0f : value;
        }
    }

    public Vector3 Destination
    {
        get
        {
            return destination;
        }
    }

    protected virtual void Update()
    {
        SuperbaseUpdate();
    }

    protected void SuperbaseUpdate()
    {
        // While the proxy object is inactive, its transform position is read instead of the
        // rigidbody's.
        var proxyPosition = proxy.gameObject.activeSelf ? ProxyRigidBody.position : proxy.position;

        MoveAvatarSample(proxyPosition);

        if (CurrentSpeed > APPLY_ROTATE_AVATAR_SPEED_FILTER)
            RotateAvatarSample(proxyPosition - avatar.position);

        // Arrival is tested on the proxy transform, not on the avatar, so the avatar may still be
        // catching up when Stop runs.
        if (!isStopped && EqualsCurrentDestination(proxy.position))
        {
            Stop();
        }
    }

    protected virtual void FixedUpdate()
    {
        SuperbaseFixedUpdate();
    }

    protected void SuperbaseFixedUpdate()
    {
        // The proxy is moved here with MovePosition so the movement happens in the physics step.
        if (!isStopped)
        {
            MoveProxySample(destination);
        }
    }

    void OnDrawGizmos()
    {
        if (!isDebug)
            return;
        
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(destination, 1.5f);
    }

    public virtual void Release()
    {
        // Only the obstacle cache is cleared here; subclasses clear their own caches.
        proxyObstacle = null;
    }

    /// <summary>
    /// Places avatar and proxy at the same point and sets destination to that point, so the next
    /// Update sees a distance of 0, below 0.25, and calls Stop.
    /// </summary>
    public void Init(Vector3 position)
    {
        avatar.position = position;
        ProxyRigidBody.position = proxy.position = position;

        MoveTo(position);
    }

    protected virtual void MoveTo(Vector3 position)
    {
        SuperbaseMoveTo(position);
    }

    protected void SuperbaseMoveTo(Vector3 position)
    {
        // FreezeRotation lets the proxy change position while keeping its orientation; the
        // obstacle is disabled while the agent travels.
        ProxyRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
        ProxyObstacle.enabled = false;
        destination = position;

        isStopped = false;
    }

    public virtual bool MoveToDestination(Vector3 position)
    {
        MoveTo(position);
        return true;
    }

    public virtual bool BlinkTo(Vector3 position)
    {
        SuperbaseBlinkTo(position);
        return true;
    }

    /// <summary>
    /// Teleports avatar and proxy, then leaves the agent stopped with destination equal to the new
    /// spot, so FixedUpdate does not pull the proxy anywhere.
    /// </summary>
    protected void SuperbaseBlinkTo(Vector3 position)
    {
        avatar.position = position;
        ProxyRigidBody.position = proxy.position = position;
        
        destination = proxy.position;
        isStopped = true;
        
        ProxyRigidBody.constraints = RigidbodyConstraints.FreezeAll;
        ProxyObstacle.enabled = true;
    }

    public virtual void Pause()
    {
        isPaused = true;
    }

    public virtual void Resume()
    {
        isPaused = false;
    }

    public virtual void Stop()
    {
        SuperbaseStop();
    }

    protected void SuperbaseStop()
    {
        // Snapping destination to the proxy's current position means a later MoveTo is needed to
        // travel again.
        destination = proxy.position;
        isStopped = true;

        ProxyRigidBody.constraints = RigidbodyConstraints.FreezeAll;
        ProxyObstacle.enabled = true;
    }

    /// <summary>
    /// Writes the speed fields directly, so any subclass override of the Speed setter is bypassed;
    /// the move itself goes through the virtual MoveToDestination.
    /// </summary>
    public virtual void UpdateProxyPosition(Vector3 newDestination, float newSpeed, float newCurrentSpeed)
    {
        speed = newSpeed;
        currentSpeed = newCurrentSpeed;

        MoveToDestination(newDestination);
    }

    protected bool EqualsCurrentDestination(Vector3 position)
    {
        return (destination - position).sqrMagnitude < REACHED_CURRENT_DESTINATION_FILTER;
    }

    private void MoveProxySample(Vector3 targetPosition)
    {
        // Moves 20% of the remaining distance on each call, so the proxy slows as it nears the
        // target.
        ProxyRigidBody.MovePosition(Vector3.Lerp(ProxyRigidBody.position, targetPosition, MOVE_PROXY_SAMPLE_FACTOR));
    }

    private void MoveAvatarSample(Vector3 targetPosition)
    {
        avatar.position = Vector3.Lerp(avatar.position, targetPosition, MOVE_AVATAR_SAMPLE_FACTOR);
    }

    private void RotateAvatarSample(Vector3 rotationTo)
    {
        if (rotationTo.sqrMagnitude > ROTATE_AVATAR_FILTER)
        {
            // Removing the vertical part keeps the avatar upright so it only turns around the y
            // axis.
            rotationTo.y = 0.0f;
            avatar.rotation = Quaternion.Lerp(avatar.rotation, Quaternion.LookRotation(rotationTo), ROTATE_AVATAR_SAMPLE_FACTOR);
        }
    }

    public void TurnOn()
    {
        proxy.gameObject.SetActive(true);
        Resume();
    }

    public void TurnOff()
    {
        // The proxy is deactivated before Stop, so later Updates read its transform position
        // rather than its rigidbody position.
        proxy.gameObject.SetActive(false);
        Stop();
    }
}
