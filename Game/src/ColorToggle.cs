/*
 * Switches the tint of the UIWidget on this GameObject between normalColor and activeColor through
 * IsToggle. Start re-applies the current state, and forces it back to normal when
 * initToNornalAtStart is set.
 */
using UnityEngine;

public class ColorToggle : MonoBehaviour {
	
	[SerializeField]
	private Color normalColor;
	
	[SerializeField]
	private Color activeColor;
	
	private UIWidget widget;
	public UIWidget Widget
	{
		get
		{
			return this.widget ?? (this.widget = GetComponent<UIWidget>());
		}
	}
	
	[SerializeField]
	private bool initToNornalAtStart;
	
	private bool isToggle;
	
	private void Start()
	{
		this.IsToggle &= !initToNornalAtStart; // use &= ! instead of |= for inestialization value
	} // Start()
	
	public void Toggle()
	{
		this.IsToggle = !this.IsToggle;
	} // Toggle()
	
	public bool IsToggle
	{
		get
		{
			return this.isToggle;
		}
		set
		{
			this.isToggle = value;

			Widget.color = isToggle ? activeColor : normalColor;
		}
	} // IsToggle
}
