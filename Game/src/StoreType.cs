/// <summary>
/// Tab of the currency store.
/// </summary>
public enum StoreType
{
	Gold,
	Rune,
}
