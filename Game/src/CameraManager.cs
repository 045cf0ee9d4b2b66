/*
 * Drives the game camera and describes scripted camera moves. CutSceneInfo advances a 0..1
 * progress along a speed curve and yields positions between a start set by Init and a target. Each
 * frame CameraManager picks a destination (an active cut scene first, otherwise the followed
 * target unless a finger pan, the target's death or ManualLock blocks it), then rotates, eases the
 * position root toward that destination, eases the field of view toward the zoom level, and ends
 * stale finger pans. Two-finger input pans when finger spread changes less than a threshold, and
 * zooms otherwise.
 */
using UnityEngine;
using System;


[Serializable]
public class CutSceneInfo
{
  #region Construct

  /// <summary>
  /// Progress starts at 0; Init must set the start point before the first Sample, as PlayCutScene
  /// does.
  /// </summary>
  public CutSceneInfo(Vector3 moveTo, AnimationCurve speedCurve, float speed, Action<Vector3> moveDone)
  {
    this.moveTo = moveTo;
    this.speedCurve = speedCurve;
    this.speed = speed;
    this.moveDone = moveDone;
    this.progress = 0;
  }

  #endregion // Construct

  public Action OnPlayDone;

  [SerializeField]
  private Vector3 moveTo;
  [SerializeField]
  private AnimationCurve speedCurve;
  [SerializeField]
  private float speed;

  private Vector3 moveFrom;
  private Action<Vector3> moveDone;
  private float progress;

  public Vector3 Sample(float deltaTime)
  {
    // The step is scaled by the curve evaluated at the current progress, so a curve that is zero
    // at 0 never starts. Example: speed 2, curve value 1 and deltaTime 0.1 add 0.2 per call,
    // finishing after 5 calls.
    progress += deltaTime * speed * speedCurve.Evaluate(progress);
    progress = Mathf.Clamp01(progress);

    // Fires on every Sample once progress reaches 1; CameraManager drops the cut scene right after
    // the first completed sample, so there it fires once.
    if (progress >= 1 && moveDone != null)
    {
      moveDone(moveTo);
    }
    
    return moveFrom + (moveTo - moveFrom) * progress;
  }

  public bool IsDone
  {
    get { return progress >= 1; }
  }

  /// <summary>
  /// Separate from moveDone; CameraManager calls it once, after the final sample.
  /// </summary>
  public void Done()
  {
    if (OnPlayDone != null)
    {
      OnPlayDone();
    }
  }

  public void Init(Vector3 moveFrom)
  {
    this.moveFrom = moveFrom;
  }
}

public class CameraManager: SingletonMonoBehaviour<CameraManager>
{
  [SerializeField] //to debug
  private Camera mainCamera;
  [SerializeField] //to debug
  private GamePerson target;
  [SerializeField]
  private float rotationSpeed = 1;
  [SerializeField]
  private float rotationTo = 360;
  [SerializeField]
  private Material space;
  [SerializeField]
  private Transform rotationRoot;
  [SerializeField]
  private float rotationFrom;
  [SerializeField]
  private Transform positionRoot;
  [SerializeField]
  private Vector2 limitX;
  [SerializeField]
  private Vector2 limitZ;

  private Vector3 initPosition;
  private float initRotation = 0;
  private bool loopRotation = false;
  private bool needRotation = false;
  private float factor = 0;
  private Vector3 destination;
  private bool moveByFingers = false;
  private float startTimeDetectTwoFingers;
  private float initFOV;
  private float startDistanceBetweenFingers;
  [SerializeField]
  private float waitBeforFocuseTargetAfterMove = 5;
  private Vector2 touchMoveCoef;
  private CutSceneInfo cutInfo;
  private float zoomThresholdPercent = 0.03f;
  private Transform transformOfMainCamera;
  private Vector3 destinationOfBeganTouch;

  private float maxZoom = 1.25f;
  private float minZoom = 0.75f;
  private float moveFactor = 0.25f;
  private float zoomBefore;
  private bool moveDone = true;
  private float zoom = 1;

  public bool ManualLock
  {
    get; set;
  }

  public Transform TransformOfMainCamera
  {
    get 
    {
      // Caches Camera.main's transform on first read.
      return transformOfMainCamera = transformOfMainCamera ?? Camera.main.transform; 
    }
  }

  public static Action<Vector3> OnMoveDone;
  public static Action OnRotationDone;
  public static Action OnRotationIterationDone;

  private Vector2 TouchMoveCoef
  {
    get
    {
      // Computed once from map scale and screen size and used as world units per pixel of drag.
      // Example: MapScale.y 100 and HalfScreen.y 250 give 0.1.
      if (touchMoveCoef.Equals(Vector2.zero))
      {
        touchMoveCoef.x = MapManager.Instance.MapScale.x / (UIManager.HalfScreen.x * 4);
        touchMoveCoef.y = MapManager.Instance.MapScale.y / (UIManager.HalfScreen.y * 4);
      }

      return touchMoveCoef;
    }
  }

  private Vector2 LimitX
  {
    get
    {
      // A zero limit is treated as unset and filled from the map pivot; X spans MapScale.y and Z
      // spans MapScale.x, matching the drag mapping where screen y moves world x.
      if (limitX.Equals(Vector2.zero))
      {
        limitX.x = MapManager.Instance.PivotPoint.position.x;
        limitX.y = MapManager.Instance.PivotPoint.position.x + MapManager.Instance.MapScale.y;
      }

      return limitX;
    }
  }

  private Vector2 LimitZ
  {
    get
    {
      if (limitZ.Equals(Vector2.zero))
      {
        limitZ.x = MapManager.Instance.PivotPoint.position.z;
        limitZ.y = MapManager.Instance.PivotPoint.position.z + MapManager.Instance.MapScale.x;
      }

      return limitZ;
    }
  }

  /// <summary>
  /// Clamps only X and Z; height passes through unchanged.
  /// </summary>
  private Vector3 ValidateLimits(Vector3 source)
  {
    source.x = Mathf.Clamp(source.x, LimitX.x, LimitX.y);
    source.z = Mathf.Clamp(source.z, LimitZ.x, LimitZ.y);

    return source;
  }

  public void Init(GamePerson target, float moveFactor = 0.25f)
  {
    this.target = target;
    this.moveFactor = moveFactor;
    moveByFingers = false;
  }

  public void PlayCutScene(CutSceneInfo cutInfo)
  {
    cutInfo.Init(positionRoot.position);
    this.cutInfo = cutInfo;
  }

  public void RunRotation()
  {
    loopRotation = needRotation = true;
    factor = 0;
  }

  public void StopRotation()
  {
    needRotation = false;
    // Keeps the current yaw as the new base, so the next RunRotation continues from where this one
    // stopped.
    initRotation = rotationRoot.localRotation.eulerAngles.y;
  }

  protected override void Awake()
  {
    base.Awake();

    destination = initPosition = ValidateLimits(positionRoot.position);
    initRotation = rotationRoot.localRotation.eulerAngles.y;
    initFOV = mainCamera.fieldOfView;
    HeroManager.OnHeroSpawned += UpdateTargetPositionForHero;
    HeroManager.OnHeroRespawned += UpdateTargetPositionForHero;
    // Removing before adding keeps a single subscription if the InputManager still holds these
    // handlers.
    InputManager.Instance.OnMoveEvent -= MoveTouch;
    InputManager.Instance.OnMoveEvent += MoveTouch;
    InputManager.Instance.OnTouchBeganEvent -= BeganeTouch;
    InputManager.Instance.OnTouchBeganEvent += BeganeTouch;
    ResetSpaceOffset();
  }

  protected override void OnDestroy()
  {
    HeroManager.OnHeroSpawned -= UpdateTargetPositionForHero;
    HeroManager.OnHeroRespawned -= UpdateTargetPositionForHero;
    ResetSpaceOffset();
    // Static events are cleared so their listeners do not outlive this camera.
    OnMoveDone = null;
    OnRotationDone = null;
    OnRotationIterationDone = null;

    base.OnDestroy();
  }

  private void UpdateTargetPositionForHero(Hero hero)
  {
    // The hero argument is ignored; spawn and respawn send the camera back to its start position
    // and end any finger pan.
    destination = ValidateLimits(initPosition);
    moveByFingers = false;
  }

  private void UpdateDestination()
  {
    if (cutInfo != null)
    {
      destination = ValidateLimits(cutInfo.Sample(Time.deltaTime));

      if (cutInfo.IsDone)
      {
        cutInfo.Done();
        cutInfo = null;
      }
    }
    else if (!moveByFingers && target != null && !target.IsDeath && !ManualLock)
    {
      destination = ValidateLimits(target.Position);
    }
  }

  private void ApplySpaceDeltaOffset(float x, float y)
  {
    Vector2 offset = space.mainTextureOffset;

    offset.x = (offset.x + x) % 1;
    offset.y = (offset.y + y) % 1;
    space.mainTextureOffset = offset;
  }

  private void ResetSpaceOffset()
  {
    space.mainTextureOffset = Vector2.zero;
  }

  /// <summary>
  /// The destination is chosen first so this frame's move eases toward this frame's target.
  /// </summary>
  private void Update()
  {
    UpdateDestination();
    RotationCameraSample();
    MoveCameraSample();
    ZoomCameraSample();
    MoveByFingersCancelSample();
  }

  private void RotationCameraSample()
  {
    if (needRotation)
    {
      factor += Time.deltaTime * rotationSpeed;

      // Looping wraps factor and reports each lap; otherwise factor clamps at 1, rotation stops
      // and completion is reported once.
      if (factor > 1)
      {
        if (loopRotation)
        {
          factor %= 1;

          if (OnRotationIterationDone != null)
          {
            OnRotationIterationDone();
          }
        }
        else
        {
          factor = 1;
          needRotation = false;

          if (OnRotationDone != null)
          {
            OnRotationDone();
          }
        }
      }

      Vector3 angle = rotationRoot.localRotation.eulerAngles;
      float rotation = Mathf.Lerp(rotationFrom, rotationTo, factor);
      float sign = Mathf.Sign(rotation);

      angle.y = initRotation + rotation;
      rotationRoot.localRotation = Quaternion.Euler(angle);
      // Scrolls the background texture opposite to the rotation's sign, wrapped into 0..1 by
      // ApplySpaceDeltaOffset.
      ApplySpaceDeltaOffset(-Time.deltaTime * rotationSpeed * sign, 0);   
    }
  }

  private void MoveCameraSample()
  {
    // Covers a fixed fraction of the remaining gap each frame (moveFactor, 0.25 by default), so
    // speed depends on frame rate; within 0.1 units it snaps and raises OnMoveDone once per
    // arrival.
    if ((positionRoot.position - destination).sqrMagnitude > 0.01f)
    {
      positionRoot.position = Vector3.Lerp(positionRoot.position, destination, moveFactor);
      moveDone = false;
    }
    else if (!moveDone)
    {
      moveDone = true;
      positionRoot.position = destination;

      if (OnMoveDone != null)
      {
        OnMoveDone(destination);
      }
    }
  }

  private void ZoomCameraSample()
  {
    // Halves the gap to initFOV times zoom each frame; MoveTouch keeps zoom within 0.75..1.25.
    mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, initFOV * zoom, 0.5f);
  }

  private void MoveByFingersCancelSample()
  {
    // Uses the realtime clock: a pan lapses waitBeforFocuseTargetAfterMove seconds (5 by default)
    // after the last two-finger move, letting the camera follow the target again.
    if (moveByFingers && Time.realtimeSinceStartup - startTimeDetectTwoFingers > waitBeforFocuseTargetAfterMove)
    {
      moveByFingers = false;
    }
  }

  private float ZoomThreshold
  {
    get
    {
      return zoomThresholdPercent * Screen.height;
    }
  }

  #region Touch delegates
  private void BeganeTouch(TouchItem touch)
  {
    // The first finger's start fixes the pan origin; the second finger's start freezes the zoom
    // baseline.
    if (touch.Equals(InputManager.Instance.FirstTouch))
    {
      destinationOfBeganTouch = destination;
    }

    if (!InputManager.Instance.FirstTouch.Equals(TouchItem.zero) && !InputManager.Instance.SecondTouch.Equals(TouchItem.zero))
    {
      if (InputManager.Instance.SecondTouch.Equals(touch))
      {
        zoomBefore = zoom;
      }
    }
  }

  private void MoveTouch(TouchItem touch)
  {
    TouchItem firstTouch = InputManager.Instance.FirstTouch;

    TouchItem twoTouch = InputManager.Instance.SecondTouch;

    // Single-finger moves do nothing here and reset the spread baseline for the next two-finger
    // gesture.
    if (twoTouch == TouchItem.zero)
    {
      startDistanceBetweenFingers = 0;
      return;
    }

    if (startDistanceBetweenFingers == 0)
    {
      startDistanceBetweenFingers = Vector3.Distance(firstTouch.position, twoTouch.position);
    }

    // A spread change under ZoomThreshold (3% of screen height) counts as a pan, driven only by
    // the first finger's moves.
    if (!GameManager.IsGameOver && Math.Abs(Vector2.Distance(firstTouch.position, twoTouch.position) - startDistanceBetweenFingers) < ZoomThreshold)
    {
      if (touch.Equals(firstTouch))
      {
        moveByFingers = true;

        Vector3 pos = destination;

        // Screen y drag moves world x and screen x drag moves world minus z, scaled by zoom so a
        // wider view pans faster.
        pos.x = destinationOfBeganTouch.x + (touch.position - touch.startPosition).y * TouchMoveCoef.y * zoom;
        pos.z = destinationOfBeganTouch.z - (touch.position - touch.startPosition).x * TouchMoveCoef.x * zoom;
        destination = ValidateLimits(pos);
      }
    }
    else
    {
      // Spread change since both touches began, in screen heights. Example: fingers 0.1 screen
      // height further apart with zoomBefore 1 give zoom 0.9, a narrower field of view.
      float value = ((firstTouch.position - twoTouch.position).magnitude - (firstTouch.startPosition - twoTouch.startPosition).magnitude) / Screen.height;

      zoom = Mathf.Clamp(zoomBefore - value, minZoom, maxZoom);
    }
        
    startTimeDetectTwoFingers = Time.realtimeSinceStartup;
  }
  #endregion // Touch delegates
}
