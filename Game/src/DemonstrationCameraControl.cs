/*
 * Moves the camera toward a destination transform each frame, covering 15% of the remaining gap,
 * and stops once the squared distance falls below 0.5.
 */
using UnityEngine;

public class DemonstrationCameraControl : SingletonMonoBehaviour<DemonstrationCameraControl>
{

	#region public fields

	[SerializeField] private Transform destination;

	#endregion

	#region private fields

	private Transform cachedTransform;

	#endregion

	#region Properties

	private Transform CachedTransform
	{
		get
		{
			return cachedTransform ?? (cachedTransform = transform);
		}
	}

	#endregion

	#region Public methods

	public void SetDestination(Transform destination)
	{
		this.destination = destination;
	}
	#endregion

	#region Mono behaviour

	private void Update()
	{
		if(destination == null || (destination.position - CachedTransform.position).sqrMagnitude < 0.5f)
		{
			return;
		}

		// From 10 units away, one frame leaves 8.5 and the next about 7.2, so the gap shrinks
		// geometrically.
		CachedTransform.position = Vector3.Lerp(CachedTransform.position, destination.position, 0.15f);
	}
	#endregion
}
