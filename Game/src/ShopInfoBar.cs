/*
 * Floats a shop button over a building. Init hooks the building's shop activate and deactivate
 * events to fade the bar in and out and fire OnShow or OnHide. While the building is active,
 * Update snaps the bar to its info pivot each frame.
 */
using System;
using UnityEngine;

public class ShopInfoBar : CachedMonoBehaviour
{
	public event Action OnShow;
	public event Action OnHide;

	[SerializeField]
	private UIButton bodyBtn;
	[SerializeField]
	private UISprite iconSprt;

	private Building owner;
	private int areaHeight = Screen.height;
	private int areaWidth = Screen.width;

	private Vector2 beginAxesOffset = new Vector2(Screen.width, Screen.height) / 2;

	public void Init(Building building)
	{
		owner = building;

		owner.OnActivateShop += Show;
		owner.OnDeactivateShop += Hide;

		bodyBtn.onClick.Clear();
		bodyBtn.onClick.Add(new EventDelegate(ClickButton));
	}

	private void ClickButton()
	{
		// While HUDPanelControl locks the shop button, clicks are ignored.
		if (HUDPanelControl.LockShowShopButton)
			return;
		
		owner.ClickShop();
	}

	private void Show(Building building)
	{
		TweenAlpha.Begin(gameObject, 0.1f, 1);

		if (OnShow != null)
			OnShow();
	}

	private void Hide()
	{
		TweenAlpha.Begin(gameObject, 0.1f, 0);

		if (OnHide != null)
			OnHide();
	}

	private void UpdatePosition(Vector3 ownerPosition)
	{
		// The screen point is re-centred, scaled to UI units and clamped per axis to the screen
		// size, as in the other info bars. It has no easing, so the bar jumps straight to the
		// target each frame.
		Vector3 position = UIManager.ScreenCoef * (Camera.main.WorldToScreenPoint(ownerPosition) - (Vector3)beginAxesOffset);
		position.x = Mathf.Abs(position.x) > areaWidth ? areaWidth * (Mathf.Sign(position.x)) : position.x;
		position.y = Mathf.Abs(position.y) > areaHeight ? areaHeight * (Mathf.Sign(position.y)) : position.y;
		position.z = 0;

		LocalPosition = position;
	}

	private void Update()
	{
		if (owner != null && owner.IsActive)
		{
			UpdatePosition(owner.InfoBarPivot.position);
		}
	}
}
