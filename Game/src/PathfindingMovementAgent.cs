/*
 * Moves the proxy with Apex steering components instead of lerping it. MoveTo passes the
 * destination to SteerForPathComponent, and FixedUpdate is empty so the base lerp never runs. The
 * base Update still moves the avatar and detects arrival. New destinations are throttled to one
 * per 0.3 s, and targets within 0.5 units of the current destination are ignored. While enabled,
 * the agent listens on the message bus for its own proxy's navigation events; when no route exists
 * or the destination is blocked, it retries toward a walkable cell 2 units from the proxy in the
 * direction of the destination. Steering components are fetched lazily and cleared on Release.
 */
using UnityEngine;
using Apex.PathFinding;
using Apex.Units;
using Apex.Steering.Components;
using Apex.Services;
using Apex.Messages;
using Apex.Common;
using Apex.Steering;
using Apex.WorldGeometry;

public class PathfindingMovementAgent : BaseMovementAgent, INeedPath, IHandleMessage<UnitNavigationEventMessage>
{
    #region Implementation of INeedPath

    /// <summary>
    /// Minimum seconds between two accepted MoveToDestination calls.
    /// </summary>
    private const float SET_NEW_DESTINATION_INTERVAL = 0.3f;

    private UnitComponent proxyUnit;

    private OneSpeed proxySpeed;

    private SteerForPathComponent proxySteerForPath;

    private SteerableUnitComponent proxySteerableUnit;

    /// <summary>
    /// INeedPath values are taken from the proxy's UnitComponent.
    /// </summary>
    public float radius
    {
        get
        {
            return ProxyUnit.radius;
        }
    }

    public AttributeMask attributes
    {
        get
        {
            return ProxyUnit.attributes;
        }
    }

    /// <summary>
    /// Seconds since the last accepted destination; Awake starts it at the interval so the first
    /// request is not throttled.
    /// </summary>
    private float elapsedTime;

    public void ConsumePathResult(PathResult result)
    {
        // We don't care about the result.
    }

    #endregion

    #region Implementation of IHandleMessage

    public void Handle(UnitNavigationEventMessage message)
    {
        // The bus delivers events for every unit, so only events about this agent's own proxy are
        // handled.
        if (message.entity != proxy.gameObject)
            return;

        switch (message.eventCode)
        {
            case UnitNavigationEventMessage.Event.None:
            case UnitNavigationEventMessage.Event.NodeReached:
            case UnitNavigationEventMessage.Event.StoppedRequestDecayed:
            case UnitNavigationEventMessage.Event.Stuck:
                break;
            case UnitNavigationEventMessage.Event.StoppedNoRouteExists:
            case UnitNavigationEventMessage.Event.StoppedDestinationBlocked:
                // Example: proxy at (0,0,0) and destination (10,0,0) retries toward (2,0,0). If
                // destination equals the proxy position, the normalized vector is zero, the target
                // is the proxy itself, and GetWalkablePosition rejects it. The retry is also
                // subject to the 0.3 s throttle.
                MoveToWalkableDestination(proxy.position + (destination - proxy.position).normalized*2);
                break;
        }
    }

    #endregion

    private UnitComponent ProxyUnit
    {
        get
        {
            return proxyUnit ?? (proxyUnit = proxy.GetComponent<UnitComponent>());
        }
    }

    protected OneSpeed ProxySpeed
    {
        get
        {
            return proxySpeed ?? (proxySpeed = proxy.GetComponent<OneSpeed>());
        }
    }

    protected SteerForPathComponent ProxySteerForPath
    {
        get
        {
            return proxySteerForPath ?? (proxySteerForPath = proxy.GetComponent<SteerForPathComponent>());
        }
    }

    protected SteerableUnitComponent ProxySteerableUnit
    {
        get
        {
            return proxySteerableUnit ?? (proxySteerableUnit = proxy.GetComponent<SteerableUnitComponent>());
        }
    }

    public override float CurrentSpeed
    {
        get
        {
            // Reports the steering unit's actual speed rather than the stored field.
            return ProxySteerableUnit.speed;
        }
    }

    public override float Speed
    {
        get
        {
            return ProxySpeed.Speed;
        }

        set
        {
            ProxySpeed.Speed = float.IsNaN(value) ? 0.0f : value;
        }
    }

    void OnEnable()
    {
        GameServices.messageBus.Subscribe<UnitNavigationEventMessage>(this);
    }

    void OnDisable()
    {
        GameServices.messageBus.Unsubscribe<UnitNavigationEventMessage>(this);
    }

    protected virtual void Awake()
    {
        elapsedTime = SET_NEW_DESTINATION_INTERVAL;
    }

    protected override void Update()
    {
        CanSetNewDestinationTimerTick();

        // While not paused, steering follows the person's CanMove each frame; while paused,
        // steering stays in the Wait state set by Pause.
        if (!isPaused)
        {
        if (Person.CanMove)
        {
            ProxySteerForPath.Resume();
        }
        else
        {
            ProxySteerForPath.Wait();
        }
        }

        base.Update();
    }

    /// <summary>
    /// Left empty so the base class never lerps the proxy; steering moves it instead.
    /// </summary>
    protected override void FixedUpdate()
    {
    }

    public override void Release()
    {
        base.Release();

        proxyUnit = null;
        proxySpeed = null;
        proxySteerForPath = null;
        proxySteerableUnit = null;
    }

    protected override void MoveTo(Vector3 position)
    {
        base.MoveTo(position);
        
        // base.MoveTo has already stored the new destination, which is then handed to steering.
        ProxySteerForPath.MoveTo(destination, false);
    }

    public override bool MoveToDestination(Vector3 position)
    {
        // Example: two calls 0.1 s apart return false for the second, as does a target 0.4 units
        // from the current destination (0.16 < 0.25).
        if (!CanSetNewDestination || EqualsCurrentDestination(position))
        {
            return false;
        }

        // Restarting the timer makes the next request wait another 0.3 s.
        elapsedTime = 0.0f;
        MoveTo(position);
        return true;
    }

    public virtual bool MoveToWalkableDestination(Vector3 position)
    {
        var walkableDestination = GetWalkablePosition(position);
        return walkableDestination != null && MoveToDestination(walkableDestination.Value);
    }

    private Vector3? GetWalkablePosition(Vector3 position)
    {
        // Targets closer than 1 unit to the proxy (squared length below 1) yield null, so no move
        // or blink happens.
        if ((position - proxy.position).sqrMagnitude < 1)
            return null;
        
        // Asks the world grid for the walkable cell nearest the requested point, filtered by the
        // proxy unit's attributes; null means none was found.
        var cell = InputManager.Instance.WorldGrid.GetNearestWalkableCell(position, proxy.position,
                                                                           true, 5, ProxyUnit.attributes);
        return cell == null ? null : (Vector3?)cell.position;
    }

    private void CanSetNewDestinationTimerTick()
    {
        elapsedTime += Time.deltaTime;
    }

    private bool CanSetNewDestination
    {
        get
        {
            return elapsedTime > SET_NEW_DESTINATION_INTERVAL;
        }
    }

    public override bool BlinkTo(Vector3 position)
    {
        // A blink only happens to a walkable cell; when none is found the agent stays put and
        // false is returned.
        var walkableDestination = GetWalkablePosition(position);

        if (walkableDestination == null)
            return false;

        base.BlinkTo(walkableDestination.Value);
        // Steering is pointed at the new spot and then stopped, so it does not keep following an
        // old path after the teleport.
        ProxySteerForPath.MoveTo(destination, false);
        ProxySteerForPath.Stop();

        return true;
    }

    public override void Pause()
    {
        base.Pause();
        ProxySteerForPath.Wait();
    }

    public override void Resume()
    {
        base.Resume();
        ProxySteerForPath.Resume();
    }

    public override void Stop()
    {
        // Returning early avoids resending steering commands when the agent is already stopped.
        if (isStopped)
            return;

        base.Stop();
        // Steering is pointed at the snapped destination before it is stopped.
        ProxySteerForPath.MoveTo(destination, false);
        ProxySteerForPath.Stop();
    }
}
