/// <summary>
/// Информация диалога.
/// </summary>
public class DialogInfo
{
    /// <summary>
    /// Тип диалога.
    /// </summary>
    public readonly DialogWindowType type;

    /// <summary>
    /// Иконка диалога.
    /// </summary>
    public readonly string iconName;

    /// <summary>
    /// Тайтл диалога.
    /// </summary>
    public readonly string title;

    /// <summary>
    /// Сообщение диалога.
    /// </summary>
    public readonly string message;

    /// <summary>
    /// Колбэк при подтверждении диалога.
    /// </summary>
    public readonly EventDelegate.Callback okCallback;

    /// <summary>
    /// Колбэк при отмене диалога.
    /// </summary>
    public readonly EventDelegate.Callback cancelCallback;

    /// <summary>
    /// Продолжительность показа диалога.
    /// </summary>
    public readonly float? showDuration;

    /// <summary>
    /// Задержка перед показом диалога.
    /// </summary>
    public readonly float delayBeforShow;

    /// <summary>
    /// Информация диалога.
    /// </summary>
    /// <param name="type">Тип диалога.</param>
    /// <param name="iconName">Имя иконки диалога.</param>
    /// <param name="title">Тайтл диалога.</param>
    /// <param name="message">Сообщение диалога.</param>
    /// <param name="okCallback">Колбэк подтверждения диалога.</param>
    /// <param name="cancelCallback">Колбэк отмены диалога.</param>
    /// <param name="showDuration">Продолжительность показа диалога.</param>
    /// <param name="delayBeforShow">Задержка перед показом диалога.</param>
    public DialogInfo(DialogWindowType type, string iconName, string title, string message, EventDelegate.Callback okCallback, EventDelegate.Callback cancelCallback, float? showDuration, float delayBeforShow)
    {
        // All fields are readonly and set only here, so a queued request stays unchanged until a
        // window reads it.
        this.type = type;
        this.iconName = iconName;
        this.title = title;
        this.message = message;
        // Callbacks are stored as given, null included; windows wrap okCallback in an
        // EventDelegate.
        this.okCallback = okCallback;
        this.cancelCallback = cancelCallback;
        // showDuration may be null; delayBeforShow is a plain float and defaults to 0 in
        // DialogWindowManager.ShowDialog.
        this.showDuration = showDuration;
        this.delayBeforShow = delayBeforShow;
    }
}
