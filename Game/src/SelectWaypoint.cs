/*
 * A behaviour-tree node that looks up a route from memory once. On each run it stores, under the
 * fixed key nextRoutePointIndex, the index that the route's GetNearestNextPoint returns for the
 * body position, and then succeeds. WaypointsPatrol reads the same key, so running this node
 * before a patrol sets the point the patrol continues from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SelectWaypoint : Node
{
	public string routeName = string.Empty;
	public string variableName = string.Empty;
	private Route route;

	public SelectWaypoint () {
		name = "FindWaypoint. " + Id;
	}

	public override void StartAction (Mind mind) {
		// The route is fetched only on the first start. Later starts keep the cached route even if
		// the memory entry changes.
		if (route == null) {
			route = mind.Memory.GetItem<Route> (routeName);
		}
		base.StartAction (mind);
	}

	public override NodeActionResult In (Mind mind) {
		// Relies on StartAction having found a route under routeName.
		var nextIndex = route.GetNearestNextPoint (mind.Body.position);
		// The key is fixed rather than taken from a field, so it must match the key that
		// WaypointsPatrol reads.
		mind.Memory.SetItem ("nextRoutePointIndex", nextIndex);
		state = NodeActionResult.Success;
		return state;
	}

	public override void StopAction (Mind mind) {
		base.StopAction (mind);
	}

	public override Node Clone () {
		var clone = new SelectWaypoint ();
		CopyTo (clone);
		clone.routeName = routeName;
		clone.variableName = variableName;
		return clone;
	}

	public override string Serialize () {
		var data = new Dictionary<string, object> () {
			{"nodeType", GetType ().ToString ()},
			{"nodeName", name},
			{"repeatType", (int)repeat},
			{"nodeId", Id}
		};
		var str = string.Empty;
		foreach (var child in childs)
		{
			str += child.Id + '+';
		}
		if (!str.IsNullOrEmpty ())
		{
			data.Add ("childs", str.TrimEnd ('+'));
		}
		data.Add ("routeName", routeName);
		data.Add ("variableName", variableName);
		return SimpleJson.SimpleJson.SerializeObject (data);
	}

	public static SelectWaypoint Deserialize (Dictionary<string, object> data) {
		var deserializedValue = new SelectWaypoint ();
		deserializedValue.name = data.ContainsKey ("nodeName") ? data ["nodeName"].ToString () : string.Empty;
		deserializedValue.repeat = data.ContainsKey ("repeatType") ? (RepeatType)Convert.ToInt32 (data ["repeatType"]) : RepeatType.NoRepeat;
		if (data.ContainsKey ("nodeId")) deserializedValue.id = data ["nodeId"].ToString ();
		deserializedValue.routeName = data.ContainsKey ("routeName") ? data ["routeName"].ToString () : string.Empty;
		deserializedValue.variableName = data.ContainsKey ("variableName") ? data ["variableName"].ToString () : string.Empty;
		return deserializedValue;
	}
}
