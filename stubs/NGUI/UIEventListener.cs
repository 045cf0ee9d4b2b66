// Stand-in for NGUI (UIEventListener): a component that turns the event messages its object receives into delegate calls.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	/// <summary>
	/// ObjectDelegate goes unused in this stub, which has no onDrop field or OnDrop handler; NGUI's
	/// UIEventListener passes the dropped object to onDrop through this delegate.
	/// </summary>
	public delegate void ObjectDelegate(GameObject go, GameObject obj);

	public object parameter;

	public VoidDelegate onClick;
	public BoolDelegate onPress;
	public BoolDelegate onSelect;
	public VoidDelegate onDragStart;
	public VectorDelegate onDrag;
	public VoidDelegate onDragOver;
	public VoidDelegate onDragEnd;

	protected virtual void OnClick()
	{
		if (onClick != null)
		{
			onClick(gameObject);
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (onPress != null)
		{
			onPress(gameObject, isPressed);
		}
	}

	protected virtual void OnSelect(bool selected)
	{
		if (onSelect != null)
		{
			onSelect(gameObject, selected);
		}
	}

	protected virtual void OnDragStart()
	{
		if (onDragStart != null)
		{
			onDragStart(gameObject);
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (onDrag != null)
		{
			onDrag(gameObject, delta);
		}
	}

	protected virtual void OnDragOver()
	{
		if (onDragOver != null)
		{
			onDragOver(gameObject);
		}
	}

	protected virtual void OnDragEnd()
	{
		if (onDragEnd != null)
		{
			onDragEnd(gameObject);
		}
	}

	/// <summary>
	/// The listener on `go`, added when there is none.
	/// </summary>
	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null)
		{
			listener = go.AddComponent<UIEventListener>();
		}
		return listener;
	}
}
