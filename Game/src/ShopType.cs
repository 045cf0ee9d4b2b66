/// <summary>
/// Tab of the shop panel.
/// </summary>
public enum ShopType
{
	Recommend,
	Special,
	Boosters,
	Chests,
}
