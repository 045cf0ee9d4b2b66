/*
 * Moves a visible avatar by following a separate physics proxy that the Apex steering components
 * drive along paths. SetDestination and SetWalkableDestination set new targets; they are throttled
 * in time, and the walkable variant snaps the point to a grid cell. InitDestination passes each
 * target to SteerForPathComponent and unfreezes the proxy. Each Update holds or resumes steering,
 * lerps and turns the avatar toward the proxy, and calls Stop once the proxy reaches the
 * destination. Stop freezes the proxy and enables its dynamic obstacle. Navigation messages about
 * a blocked or unroutable destination retry with a point two units ahead.
 */
using Apex.Common;
using Apex.Messages;
using Apex.PathFinding;
using Apex.Services;
using Apex.Steering;
using Apex.Steering.Components;
using Apex.Units;
using Apex.WorldGeometry;
using System;
using UnityEngine;

public class MovementAgent : CachedMonoBehaviour, INeedPath, Apex.Services.IHandleMessage<UnitNavigationEventMessage>
{
    /// <summary>
    /// Minimum number of seconds between accepted SetDestination calls. Awake starts the timer at
    /// exactly this value, and the test is strictly greater, so the first request succeeds only
    /// after at least one Update has added frame time.
    /// </summary>
    private const float SET_NEW_DESTINATION_INTERVAL = 0.3f;
    /// <summary>
    /// Fraction of the remaining gap that the avatar closes each frame. A 10-unit gap becomes 7,
    /// then 4.9, then 3.43, so the easing speed depends on the frame rate.
    /// </summary>
    private const float MOVE_AVATAR_SAMPLE_FACTOR = 0.3f;
    /// <summary>
    /// Fraction of the remaining angle the avatar turns each frame toward the movement direction.
    /// </summary>
    private const float ROTATE_AVATAR_SAMPLE_FACTOR = 0.1f;
    /// <summary>
    /// Compared with a squared distance, so points less than 0.5 units apart count as the current
    /// destination.
    /// </summary>
    private const float REACHED_CURRENT_DESTINATION_FILTER = 0.25f;
    /// <summary>
    /// Squared length under which the facing vector is ignored (about 0.1 units), which keeps
    /// LookRotation away from near-zero vectors.
    /// </summary>
    private const float ROTATE_AVATAR_FILTER = 0.01f;
    /// <summary>
    /// The proxy's steering speed must exceed this before the avatar turns, so a standing unit
    /// keeps its heading.
    /// </summary>
    private const float APPLY_ROTATE_AVATAR_SPEED_FILTER = 0.1f;

    #region Inspector
    [SerializeField]
    private bool isDebug;
    [SerializeField]
    private Transform avatar;
    [SerializeField]
    private Transform proxy;
    #endregion

    #region Fileds
    private Vector3 destination;
    private Rigidbody proxyRigidBody;
    private OneSpeed speedComponent;
    private UnitComponent unit;
    private DynamicObstacle obstacle;
    private float elapsedTime;
    private SteerForPathComponent steer;
    private SteerableUnitComponent steerableComponent;
    private GamePerson person;
    /// <summary>
    /// While true, the FreezeMode setter drops every write, including the ones inside
    /// InitDestination and Stop. SetFreezeModeAndLock sets it and UnlockSetFreezeMode clears it.
    /// </summary>
    private bool lockSetFreezeMode;
    private MoveState moveState = MoveState.None;
    #endregion

    /// <summary>
    /// Clears the cached Apex components so their getters look them up again on the proxy. The
    /// rigidbody, speed component and person stay cached.
    /// </summary>
    public void Release()
    {
        unit = null;
        obstacle = null;
        steer = null;
        steerableComponent = null;
    }

    public Transform Proxy
    {
        get { return proxy; }
    }

    #region Debug
    private void OnDrawGizmos()
    {
        if (!isDebug)
            return;

        Gizmos.color = Color.green;
        Gizmos.DrawSphere(destination, 1.5f);
    }
    #endregion

    #region Подписки
    private void OnEnable()
    {
        // Messages arrive only while this component is enabled.
        GameServices.messageBus.Subscribe<UnitNavigationEventMessage>(this);
    }

    private void OnDisable()
    {
        GameServices.messageBus.Unsubscribe<UnitNavigationEventMessage>(this);
    }
    #endregion

    #region Components
    /// <summary>
    /// Динамическое препятствие 
    /// </summary>
    private DynamicObstacle Obstacle
    {
        get
        {
            // Like the other component getters, this looks the component up on the proxy on first
            // use and caches it. The proxy, or the avatar for Person, must be assigned in the
            // inspector before any of them runs.
            return obstacle ??
                   (obstacle = proxy.GetComponent<DynamicObstacle>());
        }
    }

    private Rigidbody ProxyRigidBody
    {
        get
        {
            return proxyRigidBody ??
                   (proxyRigidBody = proxy.rigidbody);
        }
    }

    /// <summary>
    /// Юнит Apex
    /// </summary>
    private UnitComponent Unit
    {
        get
        {
            return unit ??
                   (unit = proxy.GetComponent<UnitComponent>());
        }
    }
    /// <summary>
    /// Компонент управления скоростью
    /// </summary>
    private OneSpeed SpeedComponent
    {
        get
        {
            return speedComponent ??
                  (speedComponent = proxy.GetComponent<OneSpeed>());
        }
    }

    /// <summary>
    /// Текущее состояние движения
    /// </summary>
    public MoveState CurrentMoveState
    {
        get
        {
            return moveState;
        }
    }

    /// <summary>
    /// Минимальная скорость
    /// </summary>
    public float minimumSpeed
    {
        get { return SpeedComponent.minimumSpeed; }
    }

    /// <summary>
    /// Максимальная скорость
    /// </summary>
    public float maximumSpeed
    {
        get { return SpeedComponent.maximumSpeed; }
    }

    /// <summary>
    /// Компонент для перемещения SteerForPathComponent
    /// </summary>
    private SteerForPathComponent Steer
    {
        get
        {
            return steer ??
                   (steer = proxy.GetComponent<SteerForPathComponent>());
        }
    }
    /// <summary>
    /// Компонент модели персонажа
    /// </summary>
    private GamePerson Person
    {
        get
        {
            return person ??
                   (person = avatar.GetComponent<GamePerson>());
        }
    }
    /// <summary>
    /// Компонент SteerableUnitComponent
    /// </summary>
    private SteerableUnitComponent SteerableComponent
    {
        get
        {
            return steerableComponent ??
                   (steerableComponent = proxy.GetComponent<SteerableUnitComponent>());
        }
    }
    #endregion
    #region IMovementAgent
    /// <summary>
    /// Назначение движения
    /// </summary>
    public virtual Vector3 Destination
    {
        get { return destination; }
    }

    /// <summary>
    /// Трекущая скорость
    /// </summary>
    public virtual float CurrentSpeed
    {
        get { return SteerableComponent.speed; }
    }
    #endregion

    /// <summary>
    /// Скорость перемещения
    /// </summary>
    public virtual float Speed
    {
        get { return SpeedComponent.Speed; }
        set
        {
            // NaN is stored as 0, so the speed component never holds NaN.
            SpeedComponent.Speed = float.IsNaN(value) ? 0 : value;
        }
    }
    #region INeedPath
    public void ConsumePathResult(PathResult result)
    {
    }

    /// <summary>
    /// Радиус
    /// </summary>
    public float radius
    {
        get
        {
            return Unit.radius;
        }
    }

    /// <summary>
    /// Атрибуты
    /// </summary>
    public AttributeMask attributes
    {
        get { return Unit.attributes; }
    }
    #endregion

    /// <summary>
    /// Инициализация положения
    /// </summary>
    /// <param name="position"></param>
    public void Init(Vector3 position)
    {
        // Sets the avatar, the proxy transform and the proxy rigidbody to the same point, so there
        // is no gap to lerp across. The call then starts steering toward that point.
        avatar.position = position;
        ProxyRigidBody.position = proxy.position = position;
        InitDestination(position);
    }
    #region Unity
    private void Awake()
    {
        elapsedTime = SET_NEW_DESTINATION_INTERVAL;
    }

    protected virtual void Update()
    {
        CanSetNewDestinationTimerTick();

        // Steering is held or resumed every frame. A Stoped state is left as it is, so these
        // branches only relabel an agent that is moving or paused.
        if (Person.CanMove && GameManager.CurrentState != GameStateEnum.Pause)
        {
            Steer.Resume();
            if (moveState != MoveState.Stoped)
                moveState = MoveState.Started;
        }
        else
        {
            Steer.Wait();
            if (moveState != MoveState.Stoped)
                moveState = MoveState.Paused;
        }

        // Follows the rigidbody while the proxy object is active. After TurnOff deactivates it,
        // the transform position is read instead.
        Vector3 targetPosition = proxy.gameObject.activeSelf ? ProxyRigidBody.position : proxy.position;
        MoveAvatarSample(targetPosition);

        if (CurrentSpeed > APPLY_ROTATE_AVATAR_SPEED_FILTER)
        {
            // The direction from the avatar to the proxy drives the rotation.
            RotateAvatarSample(targetPosition - avatar.position);
        }

        // Arrival is tested on the proxy, not on the lagging avatar. Once the proxy is frozen
        // exactly at its destination, Stop returns at once, so calling it every frame costs
        // little.
        if (EqualsCurrentDestination(proxy.position))
        {
            Stop();
        }
    }
    #endregion

    #region Dest
    /// <summary>
    /// Таймер установки новой точки назначения
    /// </summary>
    private void CanSetNewDestinationTimerTick()
    {
        elapsedTime += Time.deltaTime;
    }

    /// <summary>
    /// Новая точка передвижения навазначается с определенной периодиностью
    /// </summary>
    private bool CanSetNewDestination
    {
        get { return elapsedTime > SET_NEW_DESTINATION_INTERVAL; }
    }
    #endregion

    /// <summary>
    /// Перемещение
    /// </summary>
    /// <param name="targetPosition"> точка передвижения</param>
    private void MoveAvatarSample(Vector3 targetPosition)
    {
        // The target is linear interpolation at 0.3. The avatar at 0 with the target at 10 ends
        // this frame at 3.
        avatar.position = Vector3.Lerp(avatar.position, targetPosition, MOVE_AVATAR_SAMPLE_FACTOR);
    }

    /// <summary>
    /// Поворот
    /// </summary>
    /// <param name="rotationTo">точка вращения</param>
    private void RotateAvatarSample(Vector3 rotationTo)
    {
        if (rotationTo.sqrMagnitude > ROTATE_AVATAR_FILTER)
        {
            // Dropping the vertical component limits the avatar to turning about the Y axis. The
            // length filter above was checked before this flattening.
            rotationTo.y = 0.0f;
            avatar.rotation = Quaternion.Lerp(avatar.rotation, Quaternion.LookRotation(rotationTo), ROTATE_AVATAR_SAMPLE_FACTOR);
        }
    }

    /// <summary>
    /// Мгновенное перемещение
    /// </summary>
    /// <param name="position">точка перехода</param>
    /// <returns></returns>
    public bool BlinkTo(Vector3 position)
    {
        // Returns false without moving when the target is within 1 unit of the proxy or no
        // walkable cell is found. Otherwise it teleports both objects to the snapped cell and
        // leaves the agent started at that point.
        Vector3? walkable = GetWalkablePosition(position);
        if (walkable == null)
            return false;

        position = walkable.Value;
        avatar.position = position;
        ProxyRigidBody.position = proxy.position = position;
        InitDestination(position);

        return true;
    }

    /// <summary>
    /// IsTrigger на прокси и аватаре 
    /// </summary>
    public bool IsTrigger
    {
        set
        {
            // Sets the same trigger state on both colliders.
            avatar.collider.isTrigger = proxy.collider.isTrigger = value;
        }
    }

    /// <summary>
    /// Управление движением прокси Rigidbody.freezeMode
    /// </summary>
    /// <example>RigidbodyConstraints.FreezeAll</example>
    public RigidbodyConstraints FreezeMode
    {
        get { return ProxyRigidBody.constraints; }
        set
        {
            if (!lockSetFreezeMode)
                ProxyRigidBody.constraints = value;
        }
    }

    /// <summary>
    /// Задать FreezeMode с запретом на изменение
    /// </summary>
    public void SetFreezeModeAndLock(RigidbodyConstraints freezeMode)
    {
        // The mode is written before the lock is set. If a lock is already in place, the setter
        // ignores the new mode and only the lock remains.
        FreezeMode = freezeMode;
        lockSetFreezeMode = true;
    }

    /// <summary>
    /// Разрешить изменение FreezeMode
    /// </summary>
    public void UnlockSetFreezeMode()
    {
        lockSetFreezeMode = false;
    }

    /// <summary>
    /// Движение объекта силой
    /// </summary>
    /// <param name="force">сила</param>
    public void AddForce(Vector3 force)
    {
        ProxyRigidBody.AddForce(force);
    }

    /// <summary>
    /// Инициализация точки
    /// </summary>
    /// <param name="position"></param>
    protected virtual void InitDestination(Vector3 position)
    {
        // Rotation stays frozen but translation is freed so the proxy can move. The obstacle stays
        // off while moving, and Stop turns it back on.
        FreezeMode = RigidbodyConstraints.FreezeRotation;

        Obstacle.enabled = false;
        // The field is updated before MoveTo, so Destination and the arrival test use the new
        // point.
        Steer.MoveTo(destination = position);
        moveState = MoveState.Started;
    }

    /// <summary>
    /// Задать новую точку
    /// </summary>
    /// <param name="position"></param>
    public virtual bool SetDestination(Vector3 position)
    {
        // Rejects requests that come too soon or land within 0.5 units of the current target. The
        // timer resets only when a request is accepted.
        if (!CanSetNewDestination)
            return false;

        if (EqualsCurrentDestination(position))
            return false;

        elapsedTime = 0;
        InitDestination(position);

        return true;
    }

    /// <summary>
    /// Задать новую точку только, если она доступна для движения
    /// </summary>
    /// <param name="position"></param>
    public virtual bool SetWalkableDestination(Vector3 position)
    {
        // This local variable hides the destination field, and the field changes only through
        // SetDestination.
        Vector3? destination = GetWalkablePosition(position);

        if (destination == null)
        {
            return false;
        }

        // Can still return false when the throttle has not elapsed or when the snapped point
        // matches the current destination.
        return SetDestination(destination.Value);
    }

    /// <summary>
    /// Проверить доступна ли точка для передвижения. Если доступна - вернуть эту точку, если нет - вернуть ближайшую доступную
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public Vector3? GetWalkablePosition(Vector3 position)
    {
        // Если расстояние до назнчения короткое или если коориднаты равны
        if ((position - proxy.position).sqrMagnitude < 1.0f)
            return null;

        // Searches the InputManager world grid for the nearest walkable cell, using this unit's
        // attribute mask so that walkability matches the unit.
        var walkableCell = SingletonMonoBehaviour<InputManager>.Instance.WorldGrid.GetNearestWalkableCell(position, proxy.position, true, 5, Unit.attributes);
        if (walkableCell == null)
            return null;

        return walkableCell.position;
    }

    public void SignalStop()
    {
    }

    public float GetPreferredSpeed(Vector3 currentMovementDirection)
    {
        return Speed;
    }

    /// <summary>
    /// Приостановить движение
    /// </summary>
    public void Pause()
    {
        // Pause and Resume set the state directly and clear Stoped. The next Update may switch it
        // again depending on CanMove and the game state.
        Steer.Wait();
        moveState = MoveState.Paused;
    }

    /// <summary>
    /// Возобновить движение
    /// </summary>
    public void Resume()
    {
        Steer.Resume();
        moveState = MoveState.Started;
    }

    /// <summary>
    /// Остановка
    /// </summary>
    public void Stop()
    {
        // Skips the work when the agent is already stopped and frozen exactly where it stands.
        if (destination.Equals(proxy.position) &&
            FreezeMode == RigidbodyConstraints.FreezeAll)
            return;

        // Retargeting to the current point replaces any pending path. The lines after it then
        // overwrite the state, constraints and obstacle that InitDestination set, so their order
        // matters.
        InitDestination(proxy.position);
        Steer.Stop();
        moveState = MoveState.Stoped;

        FreezeMode = RigidbodyConstraints.FreezeAll;
        Obstacle.enabled = true;
    }

    /// <summary>
    /// Включить передвижение
    /// </summary>
    public void TurnOn()
    {
        // The proxy is reactivated before Resume, so steering restarts on an active object.
        proxy.gameObject.SetActive(true);
        Resume();
    }
    /// <summary>
    /// Выключить передвижение
    /// </summary>
    public void TurnOff()
    {
        // Deactivates the proxy and then stops at its position. From then on Update reads the
        // proxy transform instead of its rigidbody.
        proxy.gameObject.SetActive(false);
        Stop();
    }

    /// <summary>
    /// Совпадает ли точка с текущей точкой назначения
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    private bool EqualsCurrentDestination(Vector3 position)
    {
        // An offset of (0.3, 0, 0.3) gives 0.18 and counts as equal, while (0.4, 0, 0.3) gives
        // exactly 0.25 and does not.
        return (destination - position).sqrMagnitude < REACHED_CURRENT_DESTINATION_FILTER;
    }

    /// <summary>
    /// Сообщения от менеджеров передвижения
    /// </summary>
    /// <param name="message"></param>
    public void Handle(UnitNavigationEventMessage message)
    {
        // Every agent receives all navigation messages, so only messages for this proxy are
        // handled.
        if (message.entity != proxy.gameObject)
            return;

        switch (message.eventCode)
        {
            case UnitNavigationEventMessage.Event.NodeReached:
                break;
            case UnitNavigationEventMessage.Event.None:
                break;
            case UnitNavigationEventMessage.Event.StoppedDestinationBlocked:
                // Retries toward a point 2 units from the proxy in the direction of the
                // destination, snapped to a walkable cell. With the proxy at the origin and the
                // target at (10, 0, 0), the retry point is (2, 0, 0). The throttle and equality
                // checks still apply.
                SetWalkableDestination(proxy.position + (destination - proxy.position).normalized * 2.0f);
                break;
            case UnitNavigationEventMessage.Event.StoppedNoRouteExists:
                SetWalkableDestination(proxy.position + (destination - proxy.position).normalized * 2.0f);
                break;
            case UnitNavigationEventMessage.Event.StoppedRequestDecayed:
                break;
            case UnitNavigationEventMessage.Event.Stuck:
                break;
        }
    }
}
