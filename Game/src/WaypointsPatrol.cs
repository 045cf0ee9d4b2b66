/*
 * A behaviour-tree node that walks the avatar along a route from memory by driving a child
 * MoveToPoint node. On each run it picks a new target or repeats the last one, depending on the
 * move's last state, writes it under variableName for the move to read, and then runs the move.
 * The route index is shared with SelectWaypoint through the nextRoutePointIndex memory key.
 * PatrolMode decides how the index advances. Running past the last point in Once mode, or having
 * no route, ends the patrol with Success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WaypointsPatrol : Node
{
	public string routeName = string.Empty;
	public string variableName = string.Empty;
	public PatrolMode mode;
	public MoveToPoint move;
	private Route route;

	public WaypointsPatrol () {
		name = "WaypointsPatrol. " + Id;
	}

	public override void StartAction (Mind mind) {
		if (route == null) {
			route = mind.Memory.GetItem<Route> (routeName);
		}
		base.StartAction (mind);
	}

	public override NodeActionResult In (Mind mind) {
		// A finished or never-started move takes the next waypoint. A failed move is sent to the
		// point it was heading for again: NextPoint stores the index after it, so that is the
		// stored index minus one. While the move runs, state keeps its last value.
		if (move.State == NodeActionResult.Inactive || move.State == NodeActionResult.Success) {
			Vector3 nextPoint;
			// A missing key reads as 0, so a patrol with no prior index starts at the route's
			// first point.
			var nextRoutePointIndex = mind.Memory.GetItem<int>("nextRoutePointIndex");
			
			var moveDone = NextPoint (mind, nextRoutePointIndex, out nextPoint);
			if (moveDone) {
				mind.Memory.SetItem (variableName, nextPoint);
				state = NodeActionResult.Running;
			} else {
				state = NodeActionResult.Success;
			}
		} else {
			if (move.State == NodeActionResult.Failure) {
				var nextRoutePointIndex = mind.Memory.GetItem<int>("nextRoutePointIndex");
				var nextPoint = route.GetPoint(nextRoutePointIndex - 1);
				mind.Memory.SetItem (variableName, nextPoint);
				state = NodeActionResult.Running;
			}
		}
		
		// Runs after any new target has been written to memory, so the move can pick up the
		// updated entry in the same call.
		RunNode (move, mind);
		return state;
	}

	public override void StopAction (Mind mind) {
		base.StopAction (mind);
	}

	public override Node Clone () {
		var clone = new WaypointsPatrol ();
		CopyTo (clone);
		clone.routeName = routeName;
		clone.variableName = variableName;
		clone.mode = mode;
		// Points the clone at its own copy of the move node, found by id in the cloned tree,
		// instead of at the original's move.
		clone.move = (MoveToPoint)clone.FindNodeById (move.Id);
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
		data.Add ("mode", (int)mode);
		if (move != null) {
			data.Add ("moveNode", move.Id);
		}
		return SimpleJson.SimpleJson.SerializeObject (data);
	}

	public static WaypointsPatrol Deserialize (Dictionary<string, object> data) {
		var deserializedValue = new WaypointsPatrol ();
		deserializedValue.name = data.ContainsKey ("nodeName") ? data ["nodeName"].ToString () : string.Empty;
		deserializedValue.repeat = data.ContainsKey ("repeatType") ? (RepeatType)Convert.ToInt32 (data ["repeatType"]) : RepeatType.NoRepeat;
		if (data.ContainsKey ("nodeId")) deserializedValue.id = data ["nodeId"].ToString ();
		deserializedValue.routeName = data.ContainsKey ("routeName") ? data ["routeName"].ToString () : string.Empty;
		deserializedValue.variableName = data.ContainsKey ("variableName") ? data ["variableName"].ToString () : string.Empty;
		deserializedValue.mode = data.ContainsKey ("mode") ? (PatrolMode)Convert.ToInt32 (data ["mode"]) : PatrolMode.Loop;
		return deserializedValue;
	}

	/// <summary>
	/// Maps the stored index onto the route by mode, writes the chosen index plus one back to
	/// memory and returns the chosen point. A false result means there is nothing more to visit,
	/// and point then holds a fallback position.
	/// </summary>
	bool NextPoint (Mind mind, int nextRoutePointIndex, out Vector3 point) {
		if (route == null) {
			Debug.Log ("route == null");
			point = mind.Body.position;
			return false;
		}
		switch (mode) {
			case PatrolMode.Loop:
				// Loop wraps the index. With 4 points, a stored 4 becomes 0 and 5 is written back.
				nextRoutePointIndex %= route.GetCount();
				break;
			case PatrolMode.Once:
				// In Once mode, an index past the end returns the last point and reports that
				// nothing more is to be visited, so the caller ends with Success.
				if (nextRoutePointIndex >= route.GetCount()) {
					point = route.GetPoint(route.GetCount () - 1);
					return false;
				}
				break;
			case PatrolMode.Random:
				// Ignores the stored index. The int form of Random.Range excludes its upper bound,
				// so any valid index from 0 to count minus 1 can be drawn.
				nextRoutePointIndex = UnityEngine.Random.Range(0, route.GetCount());
				break;
			case PatrolMode.PinPong:
				// Maps the index through Mathf.PingPong over the range 0 to count minus 1, and the
				// result is cast down to an int.
				nextRoutePointIndex = (int)Mathf.PingPong (nextRoutePointIndex, route.GetCount () - 1);
				break;
		}
		point = route.GetPoint(nextRoutePointIndex);
		nextRoutePointIndex++;
		mind.Memory.SetItem ("nextRoutePointIndex", nextRoutePointIndex);
		return true;
	}
}
