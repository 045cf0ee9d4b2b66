/*
 * Holds an inspector-assigned array of GameObjects and has no behavior of its own.
 */
using UnityEngine;

public class SaveLinkMeshColliders : CachedMonoBehaviour
{
	[SerializeField]
	private GameObject[] colliders;
}
