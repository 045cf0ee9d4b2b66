/*
 * A behaviour-tree node that starts the avatar moving when the node starts. It then reports
 * Running until the avatar is within half a unit of the aim, and Success after that. The aim is
 * resolved once in StartAction from a memory entry, and the point returned by the avatar's MoveTo
 * is kept as the real target. Stopping while still running turns the state into Failure, which
 * WaypointsPatrol reads to retry the same point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoveToPoint : Node
{
	public string aimOfMovementName = string.Empty;
	Vector3 realAimOfMovement;

	public MoveToPoint () {
		name = "MoveToPoint. " + Id;
	}

	public override void StartAction (Mind mind) {
		InitAimOfMovement (mind);
		base.StartAction (mind);
	}

	public override NodeActionResult In (Mind mind) {
		if (CheckMoveDone (mind)){
			state = NodeActionResult.Success;
		}else {
			state = NodeActionResult.Running;
		}
		return state;
	}

	public override void StopAction (Mind mind) {
		// Only an unfinished move becomes Failure. A move that already succeeded keeps Success.
		if (state == NodeActionResult.Running)
			state = NodeActionResult.Failure;
		base.StopAction (mind);
	}

	public override Node Clone () {
		var clone = new MoveToPoint ();
		CopyTo (clone);
		clone.aimOfMovementName = aimOfMovementName;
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
		data.Add ("aimOfMovementName", aimOfMovementName);
		return SimpleJson.SimpleJson.SerializeObject (data);
	}

	public static MoveToPoint Deserialize (Dictionary<string, object> data) {
		var deserializedValue = new MoveToPoint ();

		deserializedValue.name = data.ContainsKey ("nodeName") ? data ["nodeName"].ToString () : string.Empty;
		deserializedValue.repeat = data.ContainsKey ("repeatType") ? (RepeatType)Convert.ToInt32 (data ["repeatType"]) : RepeatType.NoRepeat;
		if (data.ContainsKey ("nodeId")) deserializedValue.id = data ["nodeId"].ToString ();
		deserializedValue.aimOfMovementName = data.ContainsKey ("aimOfMovementName") ? data ["aimOfMovementName"].ToString () : string.Empty;
		return deserializedValue;
	}

	public bool CheckMoveDone (Mind mind) {
		// 0.25 is a squared threshold, so the move counts as done under 0.5 units. A gap of 0.4
		// gives 0.16 and succeeds, while a gap of 0.5 gives 0.25 and keeps running.
		return (mind.Avatar.Position - realAimOfMovement).sqrMagnitude < 0.25f;
	}

	/// <summary>
	/// Handles a missing entry, a Vector3, a GamePerson or a list of persons. Any other stored type
	/// issues no MoveTo call and keeps the previous aim.
	/// </summary>
	void InitAimOfMovement (Mind mind) {
		var obj = mind.Memory.GetItem (aimOfMovementName);
		if (obj == null) {
			// With nothing stored, the avatar is sent to where it already stands, so the move
			// completes almost at once.
			realAimOfMovement = mind.Avatar.MoveTo (mind.Body.position, mind.Avatar.MoveSpeed);
		}
		else if (obj is Vector3) {
			realAimOfMovement = mind.Avatar.MoveTo ((Vector3)obj, mind.Avatar.MoveSpeed);
		}
		else if (obj is GamePerson) {
			realAimOfMovement = mind.Avatar.MoveTo ((obj as GamePerson).Position, mind.Avatar.MoveSpeed);
		}
		else if (obj is List<GamePerson>) {
			var target =  mind.Avatar.GetMovementTarget (obj as List<GamePerson>);
			// When the avatar picks no target from the list, it is sent to its current position.
			realAimOfMovement = mind.Avatar.MoveTo (target == null ? mind.Body.position : target.Position, mind.Avatar.MoveSpeed);
		}
	}
}
