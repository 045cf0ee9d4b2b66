// Stand-in for NGUI (SpringPanel): springs a panel's transform to a target local position, moving its clip offset the other way.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	private UIPanel mPanel;

	/// <summary>
	/// Each frame covers part of the remaining way (more with higher strength); closer than 0.1 it
	/// snaps, stops and calls onFinished.
	/// </summary>
	protected virtual void Update()
	{
		AdvanceTowardsTarget(RealTime.deltaTime);
	}

	private void AdvanceTowardsTarget(float delta)
	{
		Transform t = transform;
		Vector3 before = t.localPosition;
		float share = NGUIMath.SpringLerp(strength, delta);
		Vector3 after = before + (target - before) * share;
		bool done = false;
		if ((target - after).sqrMagnitude < 0.01f)
		{
			after = target;
			done = true;
		}
		t.localPosition = after;
		if (mPanel == null)
		{
			mPanel = GetComponent<UIPanel>();
		}
		if (mPanel != null)
		{
			Vector2 co = mPanel.clipOffset;
			co.x -= after.x - before.x;
			co.y -= after.y - before.y;
			mPanel.clipOffset = co;
		}
		if (done)
		{
			enabled = false;
			if (onFinished != null)
			{
				onFinished();
			}
		}
	}

	/// <summary>
	/// Starts (or retargets) the spring on `go` towards local position `pos`.
	/// </summary>
	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null)
		{
			sp = go.AddComponent<SpringPanel>();
		}
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}
