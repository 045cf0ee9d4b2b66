/*
 * A behaviour-tree node that asks a sensor of the mind, chosen by name, for persons of a given
 * type. It stores the result list in memory, or null when the list is empty. It fails only when no
 * sensor with that name is found and succeeds otherwise. Its sensor name, person type and memory
 * key are serialized alongside the common node fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Detector : Node
{
	public string sensorName = string.Empty;
	public string variableName = string.Empty;
	public PersonType personType = PersonType.Neutral;
	/// <summary>
	/// Cached after the first successful lookup. A failed lookup leaves it null, so the next run
	/// tries again.
	/// </summary>
	private Sensor sensor;

	public Detector () {
		name = "Detector. " + Id;
	}

	public override NodeActionResult In (Mind mind) {
		sensor = sensor ?? mind.GetSensor (sensorName);
		if (sensor == null) {
			state = NodeActionResult.Failure;
			return state;
		}
		var gpPersons = sensor.Check (personType);
		if (gpPersons.Count == 0) {
			// Storing null for no detection means readers such as MoveToPoint see a missing entry
			// rather than an empty list.
			mind.Memory.SetItem (variableName, null);
		} else {
			// The list is stored as returned by Check. The sensors shown return their own list
			// field, so a later Check can change what memory holds.
			mind.Memory.SetItem (variableName, gpPersons);
		}
		state = NodeActionResult.Success;
		return state;
	}

	public override Node Clone () {
		var clone = new Detector ();
		CopyTo (clone);
		clone.sensorName = sensorName;
		clone.personType = personType;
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
		data.Add ("sensorName", sensorName);
		data.Add ("personType", personType);
		data.Add ("variableName", variableName);
		return SimpleJson.SimpleJson.SerializeObject (data);
	}

	public static Detector Deserialize (Dictionary<string, object> data) {
		var deserializedValue = new Detector ();

		deserializedValue.name = data.ContainsKey ("nodeName") ? data ["nodeName"].ToString () : string.Empty;
		deserializedValue.repeat = data.ContainsKey ("repeatType") ? (RepeatType)Convert.ToInt32 (data ["repeatType"]) : RepeatType.NoRepeat;
		if (data.ContainsKey ("nodeId")) deserializedValue.id = data ["nodeId"].ToString ();
		deserializedValue.sensorName = data.ContainsKey ("sensorName") ? data ["sensorName"].ToString () : string.Empty;
		// Missing personType falls back to Neutral, the same default as a fresh node.
		deserializedValue.personType = data.ContainsKey ("personType") ? (PersonType)Convert.ToInt32 (data ["personType"]) : PersonType.Neutral;
		deserializedValue.variableName = data.ContainsKey ("variableName") ? data ["variableName"].ToString () : string.Empty;
		return deserializedValue;
	}
}
