// Stand-in for NGUI (UIDragScrollView): forwards press and drag on its object to the scroll view above it.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	private UIScrollView Find()
	{
		if (scrollView == null)
		{
			for (Transform t = transform; t != null && scrollView == null; t = t.parent)
			{
				scrollView = t.GetComponent<UIScrollView>();
			}
		}
		return scrollView;
	}

	protected virtual void OnPress(bool pressed)
	{
		if (enabled && Find() != null && scrollView.enabled)
		{
			scrollView.Press(pressed);
		}
	}

	protected virtual void OnDrag(Vector2 delta)
	{
		if (enabled && Find() != null && scrollView.enabled)
		{
			scrollView.Drag(delta);
		}
	}
}
