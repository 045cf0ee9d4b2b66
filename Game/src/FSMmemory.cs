/*
 * A string-keyed store of boxed values that behaviour nodes share through the mind. A missing key
 * reads as null, or as default(T) in the generic form, and SetItem adds or overwrites.
 */
using System.Collections.Generic;

public class FSMmemory
{
	Dictionary<string, object> cells = new Dictionary<string, object>();
	public FSMmemory () {
	}
	public object GetItem (string name) {
		return cells.ContainsKey(name) ? cells[name] : null;
	}
	public T GetItem<T> (string name) {
		return (cells.ContainsKey(name) && cells [name] != null) ? (T)cells[name] : default (T);
	}
	public void SetItem (string key, object value) {
		if(cells.ContainsKey(key)) cells[key] = value;
		else cells.Add(key, value);
	}
	public void Clear () {
		cells.Clear();
	}
}
