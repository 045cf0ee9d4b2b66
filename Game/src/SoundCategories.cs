/// <summary>
/// Volume category of a sound; AudioManager maps each to an audio category name.
/// </summary>
public enum SoundCategories
{
	Global,
	Music,
	SFX,
	Ambient,
}
