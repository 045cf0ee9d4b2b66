/*
 * A behaviour-tree node that stores in mind memory whether the body lies within a squared distance
 * of a point read from memory. Its In method always succeeds after writing a bool under
 * variableBoolName. Serialize builds a dictionary of the common node fields, the child ids with
 * the trailing separator trimmed, and this node's own fields. Deserialize reads that dictionary
 * back, using defaults for missing keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CheckPosition : Node
{
	public string variablePointName = string.Empty;
	public string variableBoolName = string.Empty;
	/// <summary>
	/// Compared against a squared length, so a radius of 3 units is stored as 9.
	/// </summary>
	public float sqrDistance = 0f;

	public CheckPosition () {
		name = "CheckPosition. " + Id;
	}

	public override void StartAction (Mind mind) {
		base.StartAction (mind);
	}

	public override NodeActionResult In (Mind mind) {
		// Uses sqrMagnitude to avoid a square root. When no point is found, the body position is
		// used, the distance is 0, and isNear is true for any sqrDistance of 0 or more.
		var isNear = (GetPositionsPoint (mind) - mind.Body.position).sqrMagnitude <= sqrDistance;
		mind.Memory.SetItem (variableBoolName, isNear);
		state = NodeActionResult.Success;
		return state;
	}

	public override void StopAction (Mind mind) {
		base.StopAction (mind);
	}

	public override Node Clone () {
		var clone = new CheckPosition ();
		CopyTo (clone);
		clone.variablePointName = variablePointName;
		clone.variableBoolName = variableBoolName;
		clone.sqrDistance = sqrDistance;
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
		data.Add ("variablePointName", variablePointName);
		data.Add ("variableBoolName", variableBoolName);
		data.Add ("sqrDistance", sqrDistance);
		return SimpleJson.SimpleJson.SerializeObject (data);
	}

	public static CheckPosition Deserialize (Dictionary<string, object> data) {
		var deserializedValue = new CheckPosition ();

		deserializedValue.name = data.ContainsKey ("nodeName") ? data ["nodeName"].ToString () : string.Empty;
		// Convert.ToInt32 accepts whatever numeric type the parsed value is boxed as, where a
		// direct cast would need the exact type.
		deserializedValue.repeat = data.ContainsKey ("repeatType") ? (RepeatType)Convert.ToInt32 (data ["repeatType"]) : RepeatType.NoRepeat;
		if (data.ContainsKey ("nodeId")) deserializedValue.id = data ["nodeId"].ToString ();
		deserializedValue.variablePointName = data.ContainsKey ("variablePointName") ? data ["variablePointName"].ToString () : string.Empty;
		deserializedValue.variableBoolName = data.ContainsKey ("variableBoolName") ? data ["variableBoolName"].ToString () : string.Empty;
		deserializedValue.sqrDistance = data.ContainsKey ("sqrDistance") ? Convert.ToSingle (data ["sqrDistance"]) : 0f;
		return deserializedValue;
	}

	/// <summary>
	/// Accepts a Transform, GameObject, Vector3 or GamePerson stored under the name. A missing
	/// entry or any other type falls back to the body position.
	/// </summary>
	Vector3 GetPositionsPoint (Mind mind) {
		object obj = mind.Memory.GetItem (variablePointName);
		if (obj == null) return mind.Body.position;
		if (obj is Transform) return (obj as Transform).position;
		if (obj is GameObject) return (obj as GameObject).transform.position;
		if (obj is Vector3) return (Vector3)obj;
		if (obj is GamePerson) return (obj as GamePerson).Position;
		return mind.Body.position;
	}
}
