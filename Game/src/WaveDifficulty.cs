/// <summary>
/// Difficulty of a wave preset. The value is the character code of the first letter of the
/// difficulty column name in the wave presets table (WavePreset.Difficulty); the tutorial presets
/// use "e".
/// </summary>
public enum WaveDifficulty
{
	Easy = 'e',
}
