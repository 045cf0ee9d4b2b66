/*
 * A behaviour-tree node that clears a named memory entry when it stops rather than when it runs.
 * Its In method always succeeds without touching memory. StopAction sets the value to null before
 * calling the base stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClearMemoryItem : Node
{
	public string valueName = string.Empty;

	public ClearMemoryItem () {
		name = "ClearMemoryItem. " + Id;
	}

	public override void StartAction (Mind mind) {
		base.StartAction (mind);
	}

	public override NodeActionResult In (Mind mind) {
		return NodeActionResult.Success;
	}

	public override void StopAction (Mind mind) {
		// Writes null instead of removing the entry, so the key stays in memory and both GetItem
		// forms read it back as null or default.
		mind.Memory.SetItem (valueName, null);
		base.StopAction (mind);
	}

	public override Node Clone () {
		var clone = new ClearMemoryItem ();
		CopyTo (clone);
		clone.valueName = valueName;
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
		data.Add ("valueName", valueName);
		return SimpleJson.SimpleJson.SerializeObject (data);
	}

	public static ClearMemoryItem Deserialize (Dictionary<string, object> data) {
		var deserializedValue = new ClearMemoryItem ();

		deserializedValue.name = data.ContainsKey ("nodeName") ? data ["nodeName"].ToString () : string.Empty;
		// Convert.ToInt32 takes any boxed numeric type that the parser produced and turns it into
		// the enum's underlying int.
		deserializedValue.repeat = data.ContainsKey ("repeatType") ? (RepeatType)Convert.ToInt32 (data ["repeatType"]) : RepeatType.NoRepeat;
		if (data.ContainsKey ("nodeId")) deserializedValue.id = data ["nodeId"].ToString ();
		deserializedValue.valueName = data.ContainsKey ("valueName") ? data ["valueName"].ToString () : string.Empty;
		return deserializedValue;
	}
}
