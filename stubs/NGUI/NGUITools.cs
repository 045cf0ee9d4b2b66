// Stand-in for NGUI (NGUITools): helpers for activating objects and fitting widget colliders.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Active in the hierarchy: the object and every parent active.
	/// </summary>
	public static bool GetActive(GameObject go)
	{
		if (go == null)
		{
			return false;
		}
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (!t.gameObject.activeSelf)
			{
				return false;
			}
		}
		return true;
	}

	public static void SetActive(GameObject go, bool state)
	{
		SetActive(go, state, true);
	}

	/// <summary>
	/// Activates or deactivates the object (the compatibility flag only mattered to old engines).
	/// </summary>
	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go != null && go.activeSelf != state)
		{
			go.SetActive(state);
		}
	}

	/// <summary>
	/// Fits the object's box collider to the bounds of its widgets.
	/// </summary>
	public static void UpdateWidgetCollider(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
		{
			return;
		}
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform, go.transform, false, true);
		box.center = b.center;
		box.size = new Vector3(b.size.x, b.size.y, 0f);
	}
}
