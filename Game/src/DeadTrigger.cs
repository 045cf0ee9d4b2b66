/*
 * Kills the GamePerson found under the parent of any collider entering this trigger, after logging
 * it.
 */
using UnityDebugging;
using UnityEngine;

public class DeadTrigger : CachedMonoBehaviour
{
	private void OnTriggerEnter(Collider other)
	{
		Debugging.DebugLog(GetType().Name, "Suicide " + other.name);
		other.transform.parent.GetComponentInChildren<GamePerson>().KillSelf();
	}
}
