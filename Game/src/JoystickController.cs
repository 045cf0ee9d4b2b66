/*
 * Shows a virtual joystick when the first finger starts inside a corner zone of the screen and
 * begins to move, and reports how far it is pushed. Start converts the anchor corner and the
 * touchArea fractions into pixel intervals and a maximum radius. Update either checks finger 0 for
 * activation or follows the active finger until it ends. While the joystick is active, each frame
 * places the base sprite at the touch start and the thumb along the drag, then raises
 * OnJoystickMoved with a vector of length 0 to 1. When the finger is released, the body fades out
 * and OnJoystickDeactivated is raised.
 */
using UnityEngine;
using System;

public class JoystickController : CachedMonoBehaviour {

	/// <summary>
	/// Box area, зона срабатывания джойстика
	/// </summary>
	[SerializeField]
	private Vector2 		touchArea = new Vector2 (0.2f, 0.3f);

	/// <summary>
	/// Перемещается событие, для оповещения слушателей
	/// </summary>
	public event Action<Vector2> 	OnJoystickActivated;
	public event Action<Vector2>	OnJoystickMoved;
	public event Action 			OnJoystickDeactivated;

	[SerializeField]
	private GameObject				body;
	[SerializeField]
	private UISprite 				joystickSprt;
	[SerializeField]
	private UISprite 				thumbSprt;
	[SerializeField]
	private FPSdisplay.AnchorPlace 	place;

	//is joystick active
	private bool 		isActive;
	public bool			IsActive	{ get { return isActive; } }
	
	/// <summary>
	/// Активный палец
	/// </summary>
	private int 		activeFinger;
	
	
	private float		maxSqrDistance;
	
	private float		maxDistance;

	private TouchItem	curretTouchItem;
	
	/// <summary>
	/// Each interval stores its minimum in x and its maximum in y, in screen pixels.
	/// </summary>
	private Vector2		xInterval;
	private Vector2		yInterval;
	
	private float		halfWidth;
	private float		halfHeight;

	/// <summary>
	/// UI-space position of the touch start, rewritten by TouchToRealPosition.
	/// </summary>
	private Vector3		startTouchPosition;

	/// <summary>
	/// Рассчитываем точки срабацывания джойстика
	/// </summary>
	void Start() {
		// For example, a 1920x1080 screen with BottomLeft and the default (0.2, 0.3) gives x
		// 0..384 and y 0..324.
		switch(place) {
		case FPSdisplay.AnchorPlace.BottomLeft:
			xInterval.x = 0;
			xInterval.y = Screen.width * touchArea.x;
			
			yInterval.x = 0;
			yInterval.y = Screen.height * touchArea.y;
			break;
		case FPSdisplay.AnchorPlace.BottomRight:
			xInterval.x = Screen.width - Screen.width * touchArea.x;
			xInterval.y = Screen.width;
			
			yInterval.x = 0;
			yInterval.y = Screen.height * touchArea.y;
			break;
		case FPSdisplay.AnchorPlace.TopLeft:
			xInterval.x = 0;
			xInterval.y = Screen.width * touchArea.x;
			
			yInterval.x = Screen.height - Screen.height * touchArea.y;
			yInterval.y = Screen.height;
			break;
		case FPSdisplay.AnchorPlace.TopRight:
			xInterval.x = Screen.width - Screen.width * touchArea.x;
			xInterval.y = Screen.width;
			
			yInterval.x = Screen.height - Screen.height * touchArea.y;
			yInterval.y = Screen.height;
			break;
		}
		
		// Screen.height / 2 is integer division, so a height of 1080 gives a radius of 540 * 0.3 =
		// 162 pixels.
		maxDistance = Screen.height / 2 * touchArea.y;
		maxSqrDistance = maxDistance * maxDistance;

		// Half the screen in UI units, used to move the origin from the bottom-left corner to the
		// centre.
		halfWidth = UIManager.ScreenCoef * Screen.width / 2;
		halfHeight = UIManager.ScreenCoef * Screen.height / 2;
	}
	
	void Update () {
		if(TouchManager.touchCount == 0) return;
		
		//processing joystick is active
		if(!isActive) {
			curretTouchItem = TouchManager.GetTouchItem(0);
			// Only finger 0 can activate the joystick, and only once it reports Moved, so a plain
			// tap inside the zone does not.
			if(curretTouchItem != TouchItem.zero 
			   && curretTouchItem.phase == TouchPhaseEnum.Moved
			   && CheckTouch(curretTouchItem)
			   ) {
				
				isActive = true;
				activeFinger = 0;
				
				ActivateJoystick(curretTouchItem.position);
			}
		}
		else {
			curretTouchItem = TouchManager.GetTouchItem(activeFinger);
			if(curretTouchItem.phase == TouchPhaseEnum.Ended || curretTouchItem.phase == TouchPhaseEnum.Over) {
				isActive = false;
				
				DeactivateJoystick();
			}
			else {
				TouchProcessing(curretTouchItem);
			}
		}
	}

	/// <summary>
	/// Проверка положения пальца для активации джойстика
	/// </summary>
	private bool CheckTouch(TouchItem item) {

		// The zone test uses the point where the finger first touched, with inclusive bounds, so a
		// drag that began inside still activates after it leaves the zone.
		if (item.startPosition.x <= xInterval.y && item.startPosition.x >= xInterval.x 
		    && item.startPosition.y <= yInterval.y && item.startPosition.y >= yInterval.x) {
			
			// Requires a drag longer than about 0.32 pixels, meaning a squared length above 0.1.
			if((item.position - item.startPosition).sqrMagnitude > 0.1f) {
				return true;
			}
			return false;
		}
		
		return false;
	}
	
	/// <summary>
	/// Обработка перемещения пальца
	/// </summary>
	private void TouchProcessing(TouchItem item) {
		Vector2 direction = item.position - item.startPosition; 
		float sqrLength = direction.sqrMagnitude;
		
		// coef is the squared drag length over the squared radius, clamped to 0..1, so it grows
		// quadratically: with a radius of 162, an 81-pixel drag gives 0.25 and any drag of 162
		// pixels or more gives 1.
		float coef = Mathf.Max(0, Mathf.Min(1, sqrLength / maxSqrDistance));
		
		TouchToRealPosition (item.startPosition, out startTouchPosition);

		Vector3 pos = joystickSprt.cachedTransform.localPosition;
		pos.x = startTouchPosition.x;
		pos.y = startTouchPosition.y;
		joystickSprt.cachedTransform.localPosition = pos;

		pos = thumbSprt.cachedTransform.localPosition;
		// The thumb is offset along the drag by coef times the radius, for example 0.25 * 162 =
		// 40.5 units from the base.
		pos.x = startTouchPosition.x + direction.normalized.x * coef * maxDistance;
		pos.y = startTouchPosition.y + direction.normalized.y * coef * maxDistance;
		thumbSprt.cachedTransform.localPosition = pos;
		
		// Listeners get the unit drag direction scaled by coef; a zero-length drag gives a zero
		// vector.
		if(OnJoystickMoved != null) { OnJoystickMoved(direction.normalized * coef); }
	}
	
	/// <summary>
	/// Деактивация джойстика с очисткой данных
	/// </summary>
	private void DeactivateJoystick() {
		// Only the alpha fades; sprite positions stay where they are until the next activation.
		TweenAlpha.Begin (body, 0.1f, 0f);
		
		if(OnJoystickDeactivated != null) { OnJoystickDeactivated(); }
	}
	
	/// <summary>
	/// Преобразует положение пальца в позицию для UI спрайта
	/// </summary>
	private void TouchToRealPosition(Vector2 touchVector, out Vector3 realPosition) 
	{
		realPosition = Vector3.zero;

		// For example, with ScreenCoef 1 on a 1920x1080 screen, a touch at (100, 100) maps to
		// (-860, -440).
		realPosition.x = UIManager.ScreenCoef * touchVector.x - halfWidth;
		realPosition.y = UIManager.ScreenCoef * touchVector.y - halfHeight;
	}
	
	/// <summary>
	/// Позиционирование, активация спрайтов джойстика в точке
	/// </summary>
	private void ActivateJoystick(Vector2 pos) 
	{
		TweenAlpha.Begin(body, 0.1f, 1f);
		
		TouchToRealPosition(pos, out startTouchPosition);
		// Base and thumb start at the same point, so the joystick begins with zero deflection.
		joystickSprt.cachedTransform.localPosition = startTouchPosition;
		thumbSprt.cachedTransform.localPosition = startTouchPosition;
		
		// Listeners receive the position in screen pixels, not the UI position.
		if(OnJoystickActivated != null) { OnJoystickActivated(pos); }
	}
	
	/// <summary>
	/// Событие отключения джойстика
	/// </summary>
	private void Disabled() 
	{
		DeactivateJoystick();
	}
}
