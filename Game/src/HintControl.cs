/*
 * Drives one shared hint popup through static methods. Awake registers the component as the
 * instance, resets it and wires the close button to play the show tween backwards. ShowHint sets
 * the text, refreshes anchors, shows only the arrow of the requested type and moves the root so
 * that arrow's point lands on the target, then plays the tween forward after the given delay.
 * Visibility is read from the panel alpha. Every static call has no effect until an instance has
 * woken.
 */
using UnityEngine;

[System.Serializable]
public class ArrowData
{
	public enum ArrowType
	{
		Top,
		Bottom,
		Left,
		Right,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}
	
	[SerializeField]
	private ArrowType type;
	
	[SerializeField]
	private UIRect arrow;
	[SerializeField]
	private Transform point;
	
	public ArrowType Type
	{
		get { return type; }
	}
	
	public Transform Point
	{
		get { return point; }
	}
	
	public void ShowArrow()
	{
		arrow.alpha = 1;
	}
	
	public void HideArrow()
	{
		arrow.alpha = 0;
	}
}

public class HintControl : MonoBehaviour 
{
	
	#region Variables
	
	private static HintControl instance;
	
	[SerializeField]
	private Transform root;
	
	[SerializeField]
	private TweensPlayer showTween;
	
	[SerializeField]
	private ArrowData[] arrows;
	
	[SerializeField]
	private UILabel message;
	
	[SerializeField]
	private UIEventListener closeListener;
	
	[SerializeField]
	private UIWidget[] anchoredContent;
	
	private UIPanel panel;
	
	#endregion
	
	#region Unity Methods
	
	private UIPanel Panel
	{
		get { return panel ?? (panel = GetComponent<UIPanel>()); }
	}
	
	void Awake()
	{
		instance = this;		
		
		Relese();
		
		closeListener.onClick = delegate(GameObject target) {
			AudioManager.PlayGUIsound(GuiSounds.Click);
			Hide();
		};
	}
	
	#endregion
	
	#region Methods
	
	private void Hide()
	{
		showTween.ResetDelay();
		showTween.PlayReverse();
	}
	
	#endregion
	
	#region Static Methods
	
	public static bool IsVisible
	{
		get { return instance != null && instance.Panel.alpha > 0; }
	}
	
	public static void ShowHint(string message, ArrowData.ArrowType arrowType, Transform point, float delay = 0)
	{
		if(instance != null)
		{
			instance.message.text = message;
			foreach(var w in instance.anchoredContent)
			{
				w.ResetAndUpdateAnchors();
			}
			foreach(var a in instance.arrows)
			{
				if(a.Type.Equals(arrowType))
				{
					a.ShowArrow();
					// dif is the arrow point's offset from the root, so subtracting it from the
					// target puts the point on the target while the root keeps its own z; e.g. a
					// point at root+(0,50) and a target at (100,200) give a root at (100,150).
					var dif = a.Point.position - instance.root.position;
					var offset = point.position - dif;
					offset.z = instance.root.position.z;
					instance.root.position = offset;
				}
				else
				{
					a.HideArrow();
				}
			}
			instance.showTween.Delay = delay;
			instance.showTween.PlayForward();
		}
	}
	
	public static void HideHint()
	{
		if(instance != null)
		{
			instance.Hide();
		}
	}
	
	public static void Relese()
	{
		if(instance != null)
		{
			instance.showTween.ResetDelay();
			instance.showTween.ResetForForwardPlaying();
			
			foreach(var a in instance.arrows)
			{
				a.HideArrow();
			}
		}
	}
	
	#endregion
}
