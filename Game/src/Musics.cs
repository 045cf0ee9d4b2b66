/// <summary>
/// Music that AudioManager.PlayMusic plays.
/// </summary>
public enum Musics
{
	Playlist,
	Victory,
	Defeat,
}
