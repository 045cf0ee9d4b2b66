/// <summary>
/// Version of this build, shown in the settings panel. It is the client version the game server
/// knows the client by (RequestManager.REQUEST_MANAGER_VERSION).
/// </summary>
public static class Bundle
{
	public static readonly string VersionCode = RequestManager.REQUEST_MANAGER_VERSION;
}
