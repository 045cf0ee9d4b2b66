/*
 * Switches a UISprite between two sprite names, either at once or after a delay measured in real
 * time.
 */
using UnityEngine;

public class SpriteToggle : MonoBehaviour
{
	[SerializeField]
	private string normalSpriteName;
	[SerializeField]
	private string activeSpriteName;
	
	[SerializeField]
	private bool initToNornalAtStart;
	
	private bool isToggle;
	
	private UISprite sprite;
	
	private bool setToggleAfterDelay;
	private float timeOut;
	private bool toggleAfterDelay;
	
	public UISprite Sprite
	{
		get
		{
			return sprite ?? (sprite = GetComponent<UISprite>());
		}
	}
	
	void Start()
	{
		// Reapplying the stored value sets the sprite name on the first frame. initToNornalAtStart
		// forces the normal sprite.
		IsToggle = IsToggle && !initToNornalAtStart;
	}
	
	void Update()
	{
		// Unscaled real time drives the delay. Only the most recent scheduled value is kept.
		if (setToggleAfterDelay && Time.realtimeSinceStartup > timeOut)
		{
			IsToggle = toggleAfterDelay;
			setToggleAfterDelay = false;
		}
	}
	
	public void SetToggleAfter(float delay, bool toggle)
	{
		setToggleAfterDelay = true;
		timeOut = Time.realtimeSinceStartup + delay;
		toggleAfterDelay = toggle;
	}
	
	public void Toggle()
	{
		IsToggle = !IsToggle;
	}
	
	public bool IsToggle
	{
		get
		{
			return isToggle;
		}
		set
		{
			isToggle = value;
			
			Sprite.spriteName = isToggle ? activeSpriteName : normalSpriteName;
		}
	}
}
