/*
 * Tracks which colliders on the masked layers lie inside a sphere of the given range around the
 * body transform. It checks each LateUpdate unless paused through the game manager's pause and
 * resume events. Each check compares the new overlap result with the stored list. It raises the
 * enter event for colliders not seen before and the exit event for those no longer overlapping.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaDetector : CachedMonoBehaviour 
{
	[SerializeField]
	Transform body;
	[SerializeField]
	LayerMask mask;
	[SerializeField]
	float range;
	List<Collider> collidersInsideArea = new List<Collider> ();

	public event System.Action<GameObject> OnObjectInsideArea;
	public event System.Action<GameObject> OnObjectOutsideArea;

	public List<Collider> CollidersInsideArea {
		get {
			return collidersInsideArea;
		}
	}

	void Start () {
		if (body == null) {
			body = CachedTransform;
		}
		GameManager.OnPauseGame += Pause;
		GameManager.OnResumeGame += Resume;
	}

	void LateUpdate () {
		if (isPause)
			return;
		CheckArea ();
	}

	bool isPause;
	void Pause () {
		isPause = true;
	}
	void Resume () {
		isPause = false;
	}

	void CheckArea () {
		// New colliders are added before the exit pass, so a collider found this frame is never
		// reported as leaving in the same frame.
		var colliders = Physics.OverlapSphere (body.position, range, mask);
		foreach (var collider in colliders) {
			if (!collidersInsideArea.Contains (collider)) {
				collidersInsideArea.Add (collider);
				if (OnObjectInsideArea != null) {
					OnObjectInsideArea (collider.gameObject);
				}
			}
		}
		// Walks backwards so that removing an entry does not skip the next one. Destroyed
		// colliders compare equal to null in Unity and are dropped without an exit event.
		for (int i = collidersInsideArea.Count - 1; i >= 0; i--) {
			var collider = collidersInsideArea [i];
			if (collider == null) {
				collidersInsideArea.RemoveAt (i);
				continue;
			}
			if (!Contains (colliders, collider)) {
				collidersInsideArea.Remove (collider);
				if (OnObjectOutsideArea != null) {
					OnObjectOutsideArea (collider.gameObject);
				}
			}
		}
	}

	bool Contains <T>(T[] array, T element) {
		foreach (var item in array) {
			if (item.Equals (element)) {
				return true;
			}
		}
		return false;
	}
}
