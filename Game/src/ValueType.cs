/// <summary>
/// Type of the value a SetValue node writes to memory. AI data stores it as an int ("valueType").
/// Hides System.ValueType in the global namespace.
/// </summary>
public enum ValueType
{
	Bool,
	Int,
	Float,
	String,
	Object,
}
