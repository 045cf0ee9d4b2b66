/*
 * Floats a health bar over a hero in screen space. Init hooks the owner's health, spawn and death
 * events, fades in and snaps to the hero's pivot. Update then eases toward the pivot each frame.
 * Death fades out and calls Relese, which unhooks the owner, notifies OnRelese with this bar and
 * clears all listeners so the bar can be handed to another hero.
 */
using System;
using UnityEngine;

public class HeroInfoBar : CachedMonoBehaviour
{
	[SerializeField]
	private float offsetY;

	[SerializeField]
	private float moveSpeedFactor;

	[SerializeField]
	private UIProgressBar health;

	public event Action OnShow;
	public event Action OnHide;
	public event Action<HeroInfoBar> OnRelese;

	private Hero owner;
	/// <summary>
	/// These are read when the component is created, so later screen resizes do not change the
	/// clamp area or the centre offset.
	/// </summary>
	private int areaHeight = Screen.height;
	private int areaWidth = Screen.width;

	private Vector2 beginAxesOffset = new Vector2(Screen.width, Screen.height) / 2;

	public void Init(Hero owner)
	{
		this.owner = owner;

		owner.OnHealthChanged -= UpdateHealth;
		owner.OnHealthChanged += UpdateHealth;
		owner.OnSpawn -= RespawnOwner;
		owner.OnSpawn += RespawnOwner;
		owner.OnDeath -= DeathOwner;
		owner.OnDeath += DeathOwner;

		UpdateHealth(owner, owner.Health, owner.MaxHealth);

		TweenToAlpha(1, ShowDone);

		UpdatePosition(owner.infoBarPivot.position, 1);
	}

	public bool IsMyOwner(Hero hero)
	{
		return owner != null && owner == hero;
	}

	private void UpdatePosition(Vector3 ownerPosition, float factor)
	{
		Vector3 cameraTower = SingletonMonoBehaviour<CameraManager>.Instance.TransformOfMainCamera.forward;
		Vector3 cameraToOwner = ownerPosition - SingletonMonoBehaviour<CameraManager>.Instance.TransformOfMainCamera.position;
		// Dot of the camera's forward with the normalised direction to the owner; zero or less
		// means the owner is beside or behind the camera, where WorldToScreenPoint would give a
		// mirrored point, so the position is kept.
		float dist = Vector3.Dot(cameraTower, cameraToOwner.normalized);

		if (dist <= 0)
		{
			return;
		}

		// Moves the origin to the screen centre and scales to UI units, e.g. a 1920x1080 screen
		// and a screen point (1460, 540) give (500, 0) times ScreenCoef.
		Vector3 position = UIManager.ScreenCoef * (Camera.main.WorldToScreenPoint(ownerPosition) - (Vector3)beginAxesOffset);
		position.y += offsetY;
		// Clamps each axis to plus or minus the screen size while keeping its sign, e.g. x = -2500
		// with areaWidth 1920 becomes -1920.
		position.x = Mathf.Abs(position.x) > areaWidth ? areaWidth * (Mathf.Sign(position.x)) : position.x;
		position.y = Mathf.Abs(position.y) > areaHeight ? areaHeight * (Mathf.Sign(position.y)) : position.y;
		position.z = 0;

		// A factor of 1 snaps to the target. Update passes 0.5, which covers half the remaining
		// distance each frame.
		LocalPosition = Vector3.Lerp(LocalPosition, position, factor);
	}

	private void UpdateHealth(GamePerson person, int current, int max)
	{
		health.value = (float)current / (float)max;
	}

	private void DeathOwner(GamePerson person)
	{
		// Relese runs only after the fade-out ends, so the bar stays bound to the owner until
		// then.
		TweenToAlpha(0, Relese);
	}

	private void RespawnOwner(GamePerson person)
	{
		UpdatePosition(person.titleBarPivot.position, 1);
		TweenToAlpha(1, ShowDone);
	}

	private void Update()
	{
		if (owner != null && !owner.IsDeath)
		{
			UpdatePosition(owner.infoBarPivot.position, 0.5f);
		}
	}

	private void OnDestroy()
	{
		Relese();
	}

	private void ShowDone()
	{
		if (OnShow != null)
		{
			OnShow();
		}
	}

	private void HideDone()
	{
		if (OnHide != null)
		{
			OnHide();
		}
	}

	/// <summary>
	/// Order matters: alpha is zeroed and the owner unhooked before OnRelese runs, then Reset drops
	/// every listener, including the one just notified.
	/// </summary>
	public void Relese()
	{
		GetComponent<UIWidget>().alpha = 0;

		if (owner != null)
		{
			owner.OnHealthChanged -= UpdateHealth;
			owner.OnSpawn -= RespawnOwner;
			owner.OnDeath -= DeathOwner;
		}
		owner = null;

		if (OnRelese != null)
		{
			OnRelese(this);
		}

		Reset();
	}

	private void Reset()
	{
		OnShow = null;
		OnHide = null;
		OnRelese = null;
	}

	private void TweenToAlpha(float alpha, EventDelegate.Callback callback)
	{
		TweenAlpha tAlpha = TweenAlpha.Begin(gameObject, 0.2f, alpha);
		// Clearing first makes the newest callback the only one when a tween on this object is
		// restarted mid-fade.
		tAlpha.onFinished.Clear();
		tAlpha.onFinished.Add(new EventDelegate(callback));
	}

	public bool IsShow
	{
		get
		{
			return GetComponent<UIWidget>().alpha > 0;
		}
	}

	public void Show()
	{
		TweenToAlpha(1, ShowDone);
	}

	public void Hide()
	{
		TweenToAlpha(0, HideDone);
	}
}
