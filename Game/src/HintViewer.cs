/*
 * Base hint trigger on a widget: pressing down shows the hint after 0.5 s if NeedShow allows,
 * while release, a disallowed press or dragging over the widget hides it. Subclasses override
 * NeedShow and Message; the default message localizes the configured key.
 */
using UnityEngine;
using I2.Loc;

public class HintViewer : MonoBehaviour 
{
	#region Variables

	[SerializeField]
	private ArrowData.ArrowType hintArrowPosition;
	
	[SerializeField]
	private Transform hintPoint;
	
	[SerializeField]
	private string hintMessageKey;

	#endregion
	
	#region Unity Methods

	void Awake() 
	{
		UIEventListener.Get(gameObject).onPress += Trigger;
		UIEventListener.Get (gameObject).onDragOver += HideHint;
	}

	#endregion

	#region Methods

	protected virtual bool NeedShow
	{
		get
		{
			return true;
		}
	}

	protected virtual string Message
	{
		get 
		{
			return hintMessageKey.Localized ();
		}
	}

	private void Trigger (GameObject target, bool state) 
	{
		if (state && NeedShow) 
		{
			HintControl.ShowHint (Message, hintArrowPosition, hintPoint, 0.5f);
		} 
		else 
		{
			HintControl.HideHint ();
		}
	}
	
	private void HideHint (GameObject target) 
	{
		HintControl.HideHint ();
	}
	#endregion
}
