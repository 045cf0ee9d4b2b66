using UnityEngine;
using Apex.Extensions;
using System;

/// <summary>
/// Turns raw touches into events. A tap goes first to visible NGUI widgets, then to the world: a
/// Navigation-layer hit is a destination point, and any other hit inside mask is an object.
/// </summary>
public class InputManager : SingletonMonoBehaviour<InputManager> {

	public event Action<GameObject> 	OnTouchUIEvent;
	public event Action<Vector2> 		OnTouchNotUIEvent;
	public event Action<Vector3> 		OnTouchedToPointEvent;
	public event Action<GameObject>		OnTouchedToObjectEvent;

	/// <summary>
	/// Событие моментального перемещения пальца
	/// </summary>
	public event Action<TouchItem> 		OnMoveEvent;

	/// <summary>
	/// Событие завершения "большого" перемещения пальца
	/// </summary>
	public event Action<TouchItem> 		OnMoveEndEvent;

	/// <summary>
	/// Вызывается при каждом начале прикосновения любого пальца
	/// </summary>
	public event Action<TouchItem> 		OnTouchBeganEvent;

	/// <summary>
	/// Вызывается при каждом окончании прикосновения любого пальца
	/// </summary>
	public event Action<TouchItem> 		OnTouchEndEvent;

	/// <summary>
	/// Событие с вектором движения (джойстик)
	/// </summary>
	public event Action<Vector3> 		OnSetDirectionEvent;

	/// <summary>
	/// Слой мыши, в котором нужно искать объекты (у игрока указываем гирд, у сингла - всё вокруг)
	/// </summary>
	[SerializeField]
	private LayerMask		mask;                       // Layer mask

	private TouchItem 		touchItem;

	public TouchItem 		FirstTouch		{ get { return TouchManager.GetTouchItem(0); }}
	public TouchItem 		SecondTouch 	{ get { return TouchManager.GetTouchItem(1); }}
	
	/// <summary>
	/// for Raycast
	/// </summary>
	private RaycastHit		hitInfo;

	private float			maxDeltaDist;

	/// <summary>
	/// Основная камера (для расчётов по клику)
	/// </summary>
	private Camera 			mainCamera;			// Main camera cache
	public Camera 			MainCamera {
		get { 
			mainCamera = mainCamera ?? Camera.main;
			return mainCamera;
		}
	}

	/// <summary>
	/// Камера для пользовательского интерфейса
	/// </summary>
	[SerializeField]
	private Camera			uiCamera;					// UI Camera

	private Vector3			tmpCameraPosition;
	
	/// <summary>
	/// Текущее положение первого пальца
	/// </summary>
	private Vector2			firstTouchStart;
	
	/// <summary>
	/// Текущее положение второго пальца
	/// </summary>
	private Vector2			secondTouchStart;

	/// <summary>
	/// Сетка узлов для поиска объектов
	/// </summary>
	private Apex.WorldGeometry.IGrid	worldGrid;
	public Apex.WorldGeometry.IGrid	WorldGrid { get { return worldGrid ?? (worldGrid = Apex.WorldGeometry.GridManager.instance.GetGrid (Vector3.zero));}}

	/// <summary>
	/// Минимальная задержка для вызова событий перемещения пальца
	/// </summary>
	[SerializeField]
	private float			customDeltaTime = 0.1f;

	private float			currentTime = 0;
	
	/// <summary>
	/// -2 marks a layer not yet looked up. NameToLayer returns -1 for an unknown layer name, so -1
	/// is cached like any other result.
	/// </summary>
	private int				layerTerrane = -2;
	public int				LayerTerrane	{ get { return layerTerrane == -2 ? layerTerrane = LayerMask.NameToLayer("Terrane") : layerTerrane;	} }
	
	private int				layerNavigation = -2;
	public int				LayerNavigation { get { return layerNavigation == -2 ? layerNavigation = LayerMask.NameToLayer("Navigation") : layerNavigation; }}

	private int				layerEnemy = -2;
	public int				LayerEnemy	{ get { return layerEnemy == -2 ? layerEnemy = LayerMask.NameToLayer("Enemy") : layerEnemy;	} }

	private int				layerHero = -2;
	public int				LayerHero	{ get { return layerHero == -2 ? layerHero = LayerMask.NameToLayer("Hero") : layerHero;	} }

	private int				layerBuilding = -2;
	public int				LayerBuilding	{ get { return layerBuilding == -2 ? layerBuilding = LayerMask.NameToLayer("Building") : layerBuilding;	} }

	private int				layerBase = -2;
	public int				LayerBase	{ get { return layerBase == -2 ? layerBase = LayerMask.NameToLayer("Base") : layerBase;	} }

	private int				layerUI = -2;
	public int				LayerUI		{ get { return layerUI == -2 ? layerUI = LayerMask.NameToLayer("UI") : layerUI;			} }

	private int				layerDefault = -2;
	public int				LayerDefault{ get { return layerDefault == -2 ? layerDefault = LayerMask.NameToLayer("Default") : layerDefault;			} }

	private int				defaultLayerMask = -2;
	public int				DefaultLayerMask{ get { return defaultLayerMask == -2 ? defaultLayerMask = 1 << LayerDefault : defaultLayerMask;			} }

	private int				terraineLayerMask = -2;
	public int				TerraineLayerMask { get { return terraineLayerMask == -2 ? terraineLayerMask = 1 << LayerTerrane : terraineLayerMask; } }

	private int				navigationLayerMask = -2;
	public int				NavigationLayerMask { get { return navigationLayerMask == -2 ? navigationLayerMask = 1 << LayerNavigation : navigationLayerMask; } }

	private int				uiLayerMask = -2;
	public int				UILayerMask { get { return uiLayerMask == -2 ? uiLayerMask = 1 << LayerUI : uiLayerMask; } }


	public bool LockInput {		get; set;	}

	protected override void Awake() {
		GameManager.OnStateChange += StateChanged;

		// Squared so it compares directly with sqrMagnitude. For example, a width of 1280 gives
		// 25.6 px, which is 655.36 squared.
		maxDeltaDist = 0.02f * Screen.width;
		maxDeltaDist *= maxDeltaDist;
	}

	protected override void OnDestroy() {
		// Unsubscribing keeps the static event from holding this destroyed object.
		GameManager.OnStateChange -= StateChanged;
		worldGrid = null;
		base.OnDestroy();
	}

	/// <summary>
	/// Вызов события с вектором движения, созданном с помощью джойстика
	/// </summary>
	private void SetDirestion(Vector2 direction) {
		// 0.06 is a squared length, about 0.245 in magnitude. The output always has length 5, and
		// screen (x, y) maps to world (-y, 0, x).
		if(direction.sqrMagnitude < 0.06f) return;

		direction.Normalize();
		direction *= 5;

		if(OnSetDirectionEvent != null) OnSetDirectionEvent(new Vector3(-direction.y, 0, direction.x));
	}

	void Start() {
		mainCamera = Camera.main;

		// Подписавашись на указание точки (точки назначения героя)
		OnTouchedToPointEvent += ClickToPoint;
	}
	
	void Update() {
		// The timer grows only while below the threshold, so it never runs far past
		// customDeltaTime.
		if(currentTime < customDeltaTime) currentTime += Time.deltaTime;
		MovementProcessing();
	}

	/// <summary>
	/// Событие переключения состояния игры.
	/// Вне игрового состояния и после окончания игры события касаний блокируются.
	/// </summary>
	private void StateChanged() {
		// Re-evaluated only when the state changes.
		TouchManager.BlockEvents = GameManager.CurrentState != GameStateEnum.Game || GameManager.IsGameOver;
	}

	private void MovementProcessing() {
		if(GameManager.CurrentState != GameStateEnum.Game || LockInput) return;

		#region First multitouch
		// Phase events for the first two fingers are raised every frame, and the tap timer does
		// not limit them.
		for(int i = 0; i < 2; i++) {
			touchItem = TouchManager.GetTouchItem(i);
			if(touchItem == TouchItem.zero) continue;

			switch(touchItem.phase) {
				case TouchPhaseEnum.Began:
					if(OnTouchBeganEvent != null) 	OnTouchBeganEvent(touchItem);
					break;
				case TouchPhaseEnum.Moved:
					if(OnMoveEvent != null) 		OnMoveEvent(touchItem);
					break;
				case TouchPhaseEnum.Ended:
					// A move-end is reported only for a drag longer than maxDeltaDist. Touch-end
					// is always reported.
					if(touchItem.deltaPosition.sqrMagnitude > maxDeltaDist && OnMoveEndEvent != null) 	OnMoveEndEvent(touchItem);
					if(OnTouchEndEvent != null) OnTouchEndEvent(touchItem);
					break;
			}
		}
		#endregion
		
		#region Second Multitouch with hold fingers

		
		// Tap handling runs at most once per customDeltaTime.
		if(currentTime < customDeltaTime) return;
		
		// Runs unless both fingers are down. While both are down, the timer is set to -0.4, so
		// taps resume about 0.5 s after release with the default 0.1.
		if(!(!FirstTouch.Equals(TouchItem.zero) && !SecondTouch.Equals(TouchItem.zero))) {
			touchItem = TouchManager.GetTouchItem(0);
			if(touchItem == TouchItem.zero) return;
			
			// Subtracting rather than zeroing carries the leftover time into the next interval.
			currentTime -= customDeltaTime;
			
			#region Processing if to click on UI
			// The first UI hit whose collider or children have a visible widget consumes the tap.
			// No world raycast and no OnTouchNotUIEvent follow. Hits without visible widgets fall
			// through.
			if(uiCamera != null) {
				RaycastHit[] uiHits = 	Physics.RaycastAll(uiCamera.ScreenPointToRay(touchItem.position), Mathf.Infinity, UILayerMask);
				
				if(uiHits.Length != 0) {
					
					foreach(RaycastHit hit in uiHits) {
						
						UIWidget[] sprts = hit.collider.GetComponents<UIWidget>();
						
						if(sprts == null || sprts.Length == 0) sprts = hit.collider.GetComponentsInChildren<UIWidget>();
						
						if(sprts != null && sprts.Length > 0 && IsVisibleObjects(sprts)) {
							if(OnTouchUIEvent != null) OnTouchUIEvent(hit.collider.gameObject);
							return;
						}
					}
				}
			}
			#endregion
			

			if(Physics.Raycast(mainCamera.ScreenPointToRay(touchItem.position), 
				               out hitInfo, Mathf.Infinity, mask)) {
				if(hitInfo.collider.gameObject.layer == LayerNavigation) {
					if(OnTouchedToPointEvent != null) OnTouchedToPointEvent(hitInfo.point);
				}
				else {
					if(OnTouchedToObjectEvent != null) OnTouchedToObjectEvent(hitInfo.collider.gameObject);
				}
			}
			
			// Raised for every tap that reaches the world step, even when the raycast hit nothing.
			if(OnTouchNotUIEvent != null) OnTouchNotUIEvent(touchItem.position);
			
		}
		else currentTime = - 0.4f;

		#endregion
	}

	private bool IsVisibleObjects(UIWidget[] widgets) {
		if(widgets == null) return false;
		// An empty array gives false.
		foreach(UIWidget widg in widgets) if(widg.isVisible) return true;
		return false;
	}

	/// <summary>
	/// Вызывается при установки новой конечной точки назнаения героя.
	/// В точке проигрывается эффект нажатия.
	/// </summary>
	private void ClickToPoint(Vector3 point) {
		// No tap effect is shown once the match has a result.
		if(GameManager.IsGameOver)  return;

		SingletonMonoBehaviour<GamePlayEffectsManager>.Instance.PlayEffect(point, GamePlayEffectType.Tap, null, 0f, null);
	}

}
