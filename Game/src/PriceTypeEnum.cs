/// <summary>
/// Currency of a price: in-game gold, runes, or real money through the store.
/// </summary>
public enum PriceTypeEnum
{
	Gold,
	Rune,
	Real,
}
