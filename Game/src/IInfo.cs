/// <summary>
/// Display texts of an ability, thing, cast or price.
/// </summary>
public interface IInfo
{
	string Name { get; }

	string Description { get; }

	string ShortInfo { get; }

	string IconName { get; }
}
