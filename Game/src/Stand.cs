/*
 * A behaviour-tree node that halts the avatar's movement when it starts and then succeeds on every
 * run. It has no fields of its own, so cloning and serialization carry only the common node data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Stand : Node
{
	public Stand () {
		name = "Stand. " + Id;
	}

	public override void StartAction (Mind mind) {
		// Movement is stopped once at start and not on each run, so movement that another node
		// begins later is left alone.
		mind.Avatar.StopMovement ();
		base.StartAction (mind);
	}

	public override NodeActionResult In (Mind mind) {
		return NodeActionResult.Success;
	}

	public override Node Clone () {
		var clone = new Stand ();
		CopyTo (clone);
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
		return SimpleJson.SimpleJson.SerializeObject (data);
	}

	public static Stand Deserialize (Dictionary<string, object> data) {
		var deserializedValue = new Stand ();

		deserializedValue.name = data.ContainsKey ("nodeName") ? data ["nodeName"].ToString () : string.Empty;
		deserializedValue.repeat = data.ContainsKey ("repeatType") ? (RepeatType)Convert.ToInt32 (data ["repeatType"]) : RepeatType.NoRepeat;
		if (data.ContainsKey ("nodeId")) deserializedValue.id = data ["nodeId"].ToString ();

		return deserializedValue;
	}
}
