/*
 * A health bar that follows an altar hero on screen. Init hooks the owner's health and death
 * events, sets the bar, places it and fades it in. While the owner is alive, Update moves the bar
 * each frame to the screen projection of the owner's infoBarPivot. On death, the bar unhooks
 * itself, drops to zero and fades out. OnShow and OnHide fire right after the fade tween starts.
 */
using System;

using UnityEngine;

public class AltarHeroInfoBar : CachedMonoBehaviour
{
	[SerializeField]
	private UIProgressBar health;
	
	public event Action OnShow, OnHide;
	
	/// <summary>
	/// Screen size is captured once when the component is created. The offset is the screen centre,
	/// so positions are measured from the middle of the screen.
	/// </summary>
	private Vector2 beginAxesOffset = new Vector2(Screen.width, Screen.height) / 2;
	private int areaHeight = Screen.height, areaWidth = Screen.width;

	private AltarHero owner;
	
	public void Init(AltarHero owner)
	{
		this.owner = owner;
		
		// Removing before adding keeps one subscription when Init is called again for the same
		// owner.
		owner.OnHealthChanged -= this.UpdateHealth;
		owner.OnHealthChanged += this.UpdateHealth;
		
		owner.OnDeath -= this.DeathOwner;
		owner.OnDeath += this.DeathOwner;
		
		this.UpdateHealth(owner, owner.Health, owner.MaxHealth);
		
		this.UpdatePosition(owner.infoBarPivot.position);
		
		this.Show();
	} // Init()
	
	#region AltarHeroInfoBar Панель состояния
	
	private void UpdateHealth(GamePerson person, int current, int max)
	{
		// The integer ratio is computed in float; for example, 30 of 120 gives 0.25.
		this.health.value = (float)current / max;
	} // UpdateHealth()
	
	private void DeathOwner(GamePerson person)
	{
		owner.OnHealthChanged -= this.UpdateHealth;
		owner.OnDeath -= this.DeathOwner;
		
		this.health.value = 0f;
		
		this.Hide();
	} // DeathOwner()
	
	#endregion
	
	#region Show, Hide
	
	private void Show()
	{
		TweenAlpha.Begin(this.gameObject, 0.1f, 1f);
		
		if(this.OnShow != null)
			OnShow();
	} // Show()
	
	private void Hide()
	{
		TweenAlpha.Begin(this.gameObject, 0.1f, 0f);
		
		if(this.OnHide != null)
			OnHide();
	} // Hide()
	
	private void UpdatePosition(Vector3 ownerPosition)
	{	
		Vector3 cameraNormal = SingletonMonoBehaviour<CameraManager>.Instance.TransformOfMainCamera.forward;
		
		Vector3 cameraDelta = ownerPosition - SingletonMonoBehaviour<CameraManager>.Instance.TransformOfMainCamera.position;
		
		// This is the cosine between the camera's forward direction and the direction to the
		// owner. A value of zero or less means the owner is not in front of the camera, and the
		// bar keeps its last position.
		float angle = Vector3.Dot(cameraNormal,cameraDelta.normalized);
		
		if(angle <= 0)
			return;
		
		// The screen point is shifted to be relative to the screen centre and then scaled by
		// UIManager.ScreenCoef into UI units.
		Vector3 relativePos = UIManager.ScreenCoef * (Camera.main.WorldToScreenPoint(ownerPosition) - (Vector3)this.beginAxesOffset);
		
		// Each axis is clamped to ±area size while keeping its sign. For example, with a width of
		// 1920, x = -2500 becomes -1920.
		relativePos.x = Mathf.Abs(relativePos.x) > this.areaWidth ? (this.areaWidth * Mathf.Sign(relativePos.x)) : relativePos.x;
		relativePos.y = Mathf.Abs(relativePos.y) > this.areaHeight ? (this.areaHeight * Mathf.Sign(relativePos.y)) : relativePos.y;
		relativePos.z = 0;
		
		
		this.LocalPosition = relativePos;
	} // UpdatePosition()
	
	#endregion
	
	private void Update()
	{
		if(this.owner != null && !this.owner.IsDeath)
			this.UpdatePosition(this.owner.infoBarPivot.position);
	} // Update()
} // AltarHeroInfoBar class
