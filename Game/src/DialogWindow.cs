using System;
using UnityEngine;

/// <summary>
/// Диалоговое окно.
/// </summary>
public abstract class DialogWindow : MonoBehaviour
{
    /// <summary>
    /// Тип данного окна.
    /// </summary>
    [SerializeField]
    private DialogWindowType type;

    /// <summary>
    /// Коллайдер, блокирующий ввод.
    /// </summary>
    [SerializeField]
    private BoxCollider inputLimit;

    /// <summary>
    /// Тайтл диалога.
    /// </summary>
    [SerializeField]
    protected UILabel title;

    /// <summary>
    /// Сообщение диалога.
    /// </summary>
    [SerializeField]
    protected UILabel message;

    /// <summary>
    /// Иконка диалога.
    /// </summary>
    [SerializeField]
    protected UISprite icon;

    /// <summary>
    /// Кнопка подтверждения.
    /// </summary>
    [SerializeField]
    protected UIButton okButton;

    /// <summary>
    /// Колбэк при скрытии диалога.
    /// </summary>
    protected Action hideCallback;

    /// <summary>
    /// Инициализация диалогового окна.
    /// </summary>
    /// <param name="info">Информация о диалоге.</param>
    public abstract void Init(DialogInfo info, Action hideCallback);

    /// <summary>
    /// Тип данного окна.
    /// </summary>
    public DialogWindowType Type
    {
        get { return type; }
    }

    /// <summary>
    /// Показывает ли данное окно сообщение.
    /// </summary>
    public virtual bool IsShow
    {
        // Based on alpha, so this stays true during the fade-out and is still false while a
        // delayed fade-in waits.
        get { return GetComponent<UIWidget>().alpha > 0f; }
    }

    /// <summary>
    /// Показать диалог.
    /// </summary>
    public virtual void Show(float delay)
    {
        gameObject.SetActive(true);
        TweenAlpha tween = TweenAlpha.Begin(gameObject, 0.25f, 1f);
        tween.delay = delay;
        // TweenAlpha.Begin reuses the tween already on this object, so earlier ShowDone/HideDone
        // handlers are cleared first.
        tween.onFinished.Clear();
        tween.onFinished.Add(new EventDelegate(ShowDone));
        inputLimit.enabled = true;
    }

    /// <summary>
    /// Скрыть диалог.
    /// </summary>
    public virtual void Hide()
    {
        // Disabled first so OK cannot fire again during the fade-out.
        okButton.collider.enabled = false;
        TweenAlpha tween = TweenAlpha.Begin(gameObject, 0.25f, 0f);
        tween.delay = 0f;
        tween.onFinished.Clear();
        tween.onFinished.Add(new EventDelegate(HideDone));
    }

    /// <summary>
    /// Диалог показан.
    /// </summary>
    protected virtual void ShowDone()
    {
        // OK becomes clickable only after the fade-in, because Init implementations switch it off.
        okButton.collider.enabled = true;
    }

    /// <summary>
    /// Диалог скрыт.
    /// </summary>
    protected virtual void HideDone()
    {
        gameObject.SetActive(false);
        // Drops this request's handlers so they cannot fire for the next dialog shown in this
        // window.
        okButton.onClick.Clear();
        inputLimit.enabled = false;

        if (hideCallback != null)
        {
            // Runs last, after the window is deactivated, so the manager can reuse it at once.
            hideCallback();
        }
    }
}
