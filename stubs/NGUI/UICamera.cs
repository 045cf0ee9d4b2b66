// Stand-in for NGUI (UICamera): the UI event camera; delivers event messages to objects and tracks which are pressed.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	private static readonly List<UICamera> list = new List<UICamera>();
	private static readonly List<GameObject> pressed = new List<GameObject>();

	/// <summary>
	/// The camera of the first enabled UICamera, else the main camera.
	/// </summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera cam in list)
			{
				if (cam != null && cam.enabled)
				{
					Camera c = cam.GetComponent<Camera>();
					if (c != null)
					{
						return c;
					}
				}
			}
			return Camera.main;
		}
	}

	/// <summary>
	/// Whether `go` has been pressed (OnPress(true) sent through Notify) and not released yet.
	/// </summary>
	public static bool IsPressed(GameObject go)
	{
		return go != null && pressed.Contains(go);
	}

	/// <summary>
	/// Sends the event message to `go` (no receiver needed), as the UI camera does for touches.
	/// OnPress(true/false) also marks the object pressed or released.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null)
		{
			return;
		}
		if (funcName == "OnPress" && obj is bool)
		{
			if ((bool)obj)
			{
				if (!pressed.Contains(go))
				{
					pressed.Add(go);
				}
			}
			else
			{
				pressed.Remove(go);
			}
		}
		if (obj == null)
		{
			go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual void OnEnable()
	{
		if (!list.Contains(this))
		{
			list.Add(this);
		}
	}

	protected virtual void OnDisable()
	{
		list.Remove(this);
	}
}
