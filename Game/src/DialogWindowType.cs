/// <summary>
/// Mobile dialogs types.
/// </summary>
public enum DialogWindowType
{
    /// <summary>
    /// Tutorial dialog.
    /// </summary>
    TutorialDialog,

    /// <summary>
    /// Shop dialog.
    /// </summary>
    ShopDialog,

    /// <summary>
    /// Start dialog. It is show when press first time play.
    /// </summary>
    StartDialog,

    /// <summary>
    /// Daily quest dialog. bonus
    /// </summary>
    DailyQuestDialog,

    /// <summary>
    /// Wave passed.
    /// </summary>
    WavePassedDialog,

    /// <summary>
    /// Show shop not enough rune.
    /// </summary>
    ShopNotEnoughRune,
}
