// Stand-in for ClockStone Audio Toolkit (ObjectPoolController): instantiates and destroys through UnityEngine.Object; nothing is pooled.
using UnityEngine;

/// <summary>
/// Every Instantiate makes a fresh copy and every Destroy destroys it, so objects always get a full
/// Awake/Start/OnDestroy life, and ClearAllPools has no pooled copies to drop.
/// </summary>
public static class ObjectPoolController
{
	public static GameObject Instantiate(GameObject prefab)
	{
		return (GameObject)UnityEngine.Object.Instantiate(prefab);
	}

	public static GameObject Instantiate(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
	}

	public static void Destroy(GameObject obj)
	{
		UnityEngine.Object.Destroy(obj);
	}

	public static void ClearAllPools()
	{
	}
}
