/// <summary>
/// An effect, ability or boost that the displayed-effects panels show as an icon while it is active.
/// </summary>
public interface IDisplayedEffect
{
	/// <summary>
	/// Localization key of the effect's name.
	/// </summary>
	string EffectName { get; }

	/// <summary>
	/// Sprite name of the effect's icon.
	/// </summary>
	string EffectIconName { get; }

	/// <summary>
	/// Only active effects are shown.
	/// </summary>
	bool EffectIsActive { get; }
}
