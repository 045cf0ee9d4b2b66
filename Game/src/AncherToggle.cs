/*
 * Switches one anchor side of the UIWidget on the same GameObject between a normal pivot and
 * offset and an active pivot and offset. Setting IsToggle writes the chosen side's anchor target
 * and absolute offset, then calls ResetAndUpdateAnchors so the layout follows immediately. Toggle
 * flips the current state.
 */
using UnityEngine;

public class AncherToggle : MonoBehaviour
{
	public enum AnchorSide
	{
		Top, Left, Right, Bottom
	}
	
	[SerializeField]
	private AnchorSide applyForSide;
	
	[SerializeField]
	private Transform normalStatePivot;
	[SerializeField]
	private int normalStateOffset;
	[SerializeField]
	private Transform activeStatePivot;
	[SerializeField]
	private int activeStateOffset;
	
	private UIWidget widget;
	public UIWidget Widget
	{
		get
		{
			// The widget is looked up once on first use and cached.
			return this.widget ?? (this.widget = GetComponent<UIWidget>());
		}
	}
	
	[SerializeField]
	private bool initToNornalAtStart;
	
	private bool isToggle;
	
	private void Start()
	{
		// Re-applies the current state through the setter. When initToNornalAtStart is set, a
		// state switched to active before Start is forced back to normal.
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
			
			// Only the side chosen in applyForSide is changed; the other three anchors are left as
			// they are.
			switch(this.applyForSide)
			{
				case AnchorSide.Top:
					this.Widget.topAnchor.target = isToggle ? this.activeStatePivot : this.normalStatePivot;
					this.Widget.topAnchor.absolute = isToggle ? this.activeStateOffset : this.normalStateOffset;
					break;
				
				case AnchorSide.Left:
					this.Widget.leftAnchor.target = isToggle ? this.activeStatePivot : this.normalStatePivot;
					this.Widget.leftAnchor.absolute = isToggle ? this.activeStateOffset : this.normalStateOffset;
					break;
				
				case AnchorSide.Right:
					this.Widget.rightAnchor.target = isToggle ? this.activeStatePivot : this.normalStatePivot;
					this.Widget.rightAnchor.absolute = isToggle ? this.activeStateOffset : this.normalStateOffset;
					break;
				
				case AnchorSide.Bottom:
					this.Widget.bottomAnchor.target = isToggle ? this.activeStatePivot : this.normalStatePivot;
					this.Widget.bottomAnchor.absolute = isToggle ? this.activeStateOffset : this.normalStateOffset;
					break;
			}
			
			this.Widget.ResetAndUpdateAnchors();
		}
	} // IsToggle
}
