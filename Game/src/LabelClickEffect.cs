/*
 * Gives a UIButton a pressed look by moving its listed transforms and its child UILabel down by
 * yOffset while the button is pressed. The elements go back to their recorded positions once it is
 * released.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class LabelClickEffect : CachedMonoBehaviour
{
	[SerializeField]
	private List<Transform> clickElements;

	private UIButton cachedBtn;

	[SerializeField]
	private float yOffset = -1f;

	private List<Vector3> staticPositions = new List<Vector3>();

	private void Start()
	{
		UILabel componentInChildren = base.gameObject.GetComponentInChildren<UILabel>();
		cachedBtn = base.gameObject.GetComponent<UIButton>();
		// The label is appended to the serialized list at Start. Positions are captured
		// afterwards, one per element and in the same order, so index i of both lists match.
		clickElements.Add(componentInChildren.transform);
		staticPositions.Clear();
		foreach (Transform clickElement in clickElements)
		{
			staticPositions.Add(clickElement.localPosition);
		}
	}

	private void Update()
	{
		if (cachedBtn.state == UIButtonColor.State.Pressed)
		{
			// Only the first element is checked, so the offset is applied once per press, not
			// every frame. For example, y 10 with yOffset -1 stays at 9 while pressed.
			if (clickElements[0].localPosition == staticPositions[0])
			{
				for (int i = 0; i < clickElements.Count; i++)
				{
					Transform element = clickElements[i];
					element.SetLocalPositionY(element.localPosition.y + yOffset);
				}
			}
		}
		else if (clickElements[0].localPosition != staticPositions[0])
		{
			// Restores each element to its captured position by index when the button is not
			// pressed.
			for (int j = 0; j < clickElements.Count; j++)
			{
				clickElements[j].localPosition = staticPositions[j];
			}
		}
	}
}
