/*
 * Fills a progress bar and overlays a divider every referenceValue units of the maximum. Dividers
 * are rebuilt only when the maximum changes and are placed along the line between the two pivots.
 */
using System.Collections.Generic;
using UnityEngine;

public class SegmentedProgressBar : CachedMonoBehaviour
{
	[SerializeField]
	private UIProgressBar	progress;
	
	[SerializeField]
	private int referenceValue = 100;

	[SerializeField]
	private Transform beginingBarPivot;
	
	[SerializeField]
	private Transform endBarPivot;

	[SerializeField]
	private GameObject segmentTemplate;

	private Vector3 direction;
	
	private List<GameObject> segments = new List<GameObject>();

	private int lastMaxValue;

	private void Awake()
	{
		direction = endBarPivot.position - beginingBarPivot.position;
	}

	public void UpdateValue(int currentValue, int maxValue)
	{
		progress.value = (float)currentValue / maxValue;

		// Rebuilding is skipped while the maximum stays the same, so calls that change only the
		// current value do not recreate objects.
		if (maxValue != lastMaxValue)
		{
			UpdateSegments(maxValue);
			lastMaxValue = maxValue;
		}
	}

	private void UpdateSegments(int maxValue)
	{
		// Dividers sit at multiples of referenceValue below maxValue. With a maximum of 350 and a
		// reference of 100 they land at 100, 200 and 300, i.e. 2/7, 4/7 and 6/7 along the bar. A
		// maximum at or below the reference gets none.
		int currentValue = referenceValue;

		// Clear old segments
		segments.ForEach(Destroy);
		segments.Clear();

		// Recomputed here because the pivots may have moved since Awake.
		direction = endBarPivot.position - beginingBarPivot.position;

		while (currentValue < maxValue)
		{
			Vector3 position = beginingBarPivot.position + (direction * currentValue) / maxValue;
			GameObject nextSegment = (GameObject) Instantiate(segmentTemplate, position, Quaternion.identity);
			nextSegment.transform.parent = CachedTransform;
			nextSegment.transform.localScale = Vector3.one;
			nextSegment.transform.localRotation = Quaternion.identity;
			// One above the foreground, so dividers draw over the fill.
			nextSegment.GetComponent<UIWidget>().depth = progress.foregroundWidget.depth + 1;

			segments.Add(nextSegment);

			currentValue += referenceValue;
		}
	}
}
