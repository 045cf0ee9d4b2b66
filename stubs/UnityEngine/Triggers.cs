// Stand-in for the Unity engine (the physics step's trigger messages): OnTriggerEnter, OnTriggerStay and OnTriggerExit between a trigger collider and another collider whose world bounds overlap, one of the two with a Rigidbody.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class Triggers
	{
		static List<KeyValuePair<Collider, Collider>> touching = new List<KeyValuePair<Collider, Collider>>();

		/// <summary>
		/// Once a frame, after FixedUpdate: each pair that starts to overlap gets OnTriggerEnter, each that goes on
		/// overlapping OnTriggerStay, each that parts (or one of whose colliders is switched off) OnTriggerExit; each
		/// collider's object is told of the other collider.
		/// </summary>
		internal static void Step()
		{
			List<Collider> colliders = Lifecycle.FindLive(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();
			var now = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				if (!colliders[i].isTrigger)
					continue;
				for (int j = 0; j < colliders.Count; j++)
				{
					Collider other = colliders[j];
					if (i == j || (other.isTrigger && j < i) || other.gameObject == colliders[i].gameObject)
						continue;
					if (colliders[i].attachedRigidbody == null && other.attachedRigidbody == null)
						continue;
					if (colliders[i].bounds.Intersects(other.bounds))
						now.Add(new KeyValuePair<Collider, Collider>(colliders[i], other));
				}
			}
			List<KeyValuePair<Collider, Collider>> before = touching;
			touching = now;
			foreach (KeyValuePair<Collider, Collider> pair in now)
				Send(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> pair in before)
				if (!now.Contains(pair))
					Send(pair, "OnTriggerExit");
		}

		internal static void Reset()
		{
			touching.Clear();
		}

		static void Send(KeyValuePair<Collider, Collider> pair, string message)
		{
			if (pair.Key != null && pair.Value != null)
			{
				pair.Key.gameObject.SendMessage(message, pair.Value, SendMessageOptions.DontRequireReceiver);
				if (pair.Key != null && pair.Value != null)
					pair.Value.gameObject.SendMessage(message, pair.Key, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
