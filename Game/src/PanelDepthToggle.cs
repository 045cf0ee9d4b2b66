/*
 * Switches a UIPanel between two configured depths, so a toggled panel can be drawn above or below
 * others. The switch happens at once or after a delay measured in real time.
 */
using UnityEngine;

public class PanelDepthToggle : MonoBehaviour
{
	[SerializeField]
	private int normalDepth;
	[SerializeField]
	private int activeDepth;
	
	[SerializeField]
	private bool initToNornalAtStart;

	private UIPanel panel;
	
	private bool isToggle;
	
	private bool setToggleAfterDelay;
	private float timeOut;
	private bool toggleAfterDelay;
	
	public UIPanel Panel
	{
		get
		{
			return panel ?? (panel = GetComponent<UIPanel>());
		}
	}

	void Start()
	{
		// Applying the stored value sets the panel depth on the first frame. initToNornalAtStart
		// forces normalDepth.
		IsToggle = IsToggle && !initToNornalAtStart;
	}
	
	void Update()
	{
		// Real time is used, so a zero time scale does not stall the switch. Only the latest
		// scheduled value is kept.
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
			
			// The panel is fetched lazily on the first set.
			Panel.depth = isToggle ? activeDepth : normalDepth;
		}
	}
}
