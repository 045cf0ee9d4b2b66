/*
 * Swaps between two child objects, so exactly one of normalState and activeState is active, either
 * at once or after a real-time delay.
 */
using UnityEngine;

public class ObjectToggle : MonoBehaviour
{
	[SerializeField]
	private GameObject normalState;
	[SerializeField]
	private GameObject activeState;

	[SerializeField]
	private bool initToNornalAtStart;
	
	private bool isToggle;

	private bool setToggleAfterDelay;
	private float timeOut;
	private bool toggleAfterDelay;
	
	void Start()
	{
		// Reapplies the stored state, which activates the matching object. With
		// initToNornalAtStart it forces the normal state.
		IsToggle = IsToggle && !initToNornalAtStart;
	}

	void Update()
	{
		// realtimeSinceStartup ignores Time.timeScale, so the delay runs even when the game is
		// paused. A new SetToggleAfter call replaces a pending one.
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

			activeState		.SetActive(isToggle);
			normalState		.SetActive(!isToggle);
		}
	}
}
