/*
 * A behaviour-tree node that writes a value into memory under valueKey on each run and always
 * succeeds. For Bool, Float, Int and String, the value is parsed from the stored text according to
 * valueType. For Object, it is copied from another memory entry whose name is that text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SetValue : Node
{
	public ValueType valueType = ValueType.Bool;
	public string valueKey = string.Empty;
	public string value = string.Empty;

	public SetValue () {
		name = "SetValue." + Id;
	}

	public override NodeActionResult In (Mind mind) {
		mind.Memory.SetItem (valueKey, GetValue (mind));
		return NodeActionResult.Success;
	}

	object GetValue (Mind mind) {
		switch (valueType) {
			case ValueType.Bool:
				// Convert.ToBoolean accepts only text such as "true" or "False". Text like "1"
				// throws a FormatException.
				return Convert.ToBoolean (value);
			
			case ValueType.Float:
				// Parsing uses the current culture, so "1.5" may fail or read differently where
				// the decimal separator is a comma.
				return Convert.ToSingle (value);

			case ValueType.Int:
				return Convert.ToInt32 (value);

			case ValueType.String:
				return value;

			case ValueType.Object:
				// Copies the reference held under another key, so both keys then point at the same
				// object. A missing source key gives null.
				return mind.Memory.GetItem (value);

			default: return null;
		}
	}

	public override Node Clone () {
		var clone = new SetValue ();
		CopyTo (clone);
		clone.valueType = valueType;
		clone.valueKey = valueKey;
		clone.value = value;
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
		data.Add ("valueType", (int)valueType);
		data.Add ("valueKey", valueKey);
		data.Add ("value", value);
		return SimpleJson.SimpleJson.SerializeObject (data);
	}

	public static SetValue Deserialize (Dictionary<string, object> data) {
		var deserializedValue = new SetValue ();
		deserializedValue.name = data.ContainsKey ("nodeName") ? data ["nodeName"].ToString () : string.Empty;
		deserializedValue.repeat = data.ContainsKey ("repeatType") ? (RepeatType)Convert.ToInt32 (data ["repeatType"]) : RepeatType.NoRepeat;
		if (data.ContainsKey ("nodeId")) deserializedValue.id = data ["nodeId"].ToString ();
		// A missing valueType falls back to Object, while a freshly constructed node starts as
		// Bool.
		deserializedValue.valueType = data.ContainsKey ("valueType") ? (ValueType)Convert.ToInt32 (data ["valueType"]) : ValueType.Object;
		deserializedValue.valueKey = data.ContainsKey ("valueKey") ? data ["valueKey"].ToString () : string.Empty;
		deserializedValue.value = data.ContainsKey ("value") ? data ["value"].ToString () : string.Empty;
		return deserializedValue;
	}
}
