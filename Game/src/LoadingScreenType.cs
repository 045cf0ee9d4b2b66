/// <summary>
/// Which loading screen LoadingLevelManager shows while a scene loads.
/// </summary>
public enum LoadingScreenType
{
	Default,
	Multiplayer,
	Cooperative,
}
