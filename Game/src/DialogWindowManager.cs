using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Менеджер диалогов.
/// </summary>
public class DialogWindowManager : SingletonMonoBehaviour<DialogWindowManager>
{
    /// <summary>
    /// Таймер перед показом следующего диалога.
    /// </summary>
    [SerializeField]
    private float timeBetweenShow;

    /// <summary>
    /// Шаблоны диалоговых окон.
    /// </summary>
    [SerializeField]
    private DialogWindow[] templates;


    /// <summary>
    /// Очередь диалогов.
    /// </summary>
    private List<DialogInfo> dialogRequests = new List<DialogInfo>();

    /// <summary>
    /// Текущий диалог, если есть.
    /// </summary>
    private DialogWindow current;

    /// <summary>
    /// Static, so OnDestroy resets it; otherwise its handlers would outlive this manager.
    /// </summary>
    public static event Action OnCloseDialog;

    private void ShowDialog(DialogInfo info)
    {
        dialogRequests.Add(info);
        TryShow();
    }

    private bool TryShow()
    {
        // Only the first request is considered, and only when no window is current.
        if (!IsShow && dialogRequests.Count > 0)
        {
            DialogInfo info = dialogRequests[0];
            for (int i = 0; i < templates.Length; i++)
            {
                DialogWindow diologTemplate = templates[i];
                if (diologTemplate.Type == info.type)
                {
                    // A request leaves the queue only once a template of its type is found; that
                    // template object itself is reused, not cloned.
                    dialogRequests.RemoveAt(0);
                    current = diologTemplate;
                    current.Init(info, DialogHided);
                    current.Show(info.delayBeforShow);
                    return true;
                }
            }
        }
        return false;
    }

    private void DialogHided()
    {
        if (OnCloseDialog != null)
            OnCloseDialog();

        // current stays set during the pause, so IsShow is true and new requests only queue.
        if (timeBetweenShow > 0f)
        {
            // Invoked by method name; renaming TimeOut breaks this call.
            Invoke("TimeOut", timeBetweenShow);
        }
        else
        {
            TimeOut();
        }
    }

    protected override void Awake()
    {
        for (int i = 0; i < templates.Length; i++)
        {
            // Every window starts inactive; DialogWindow.Show activates it.
            templates[i].gameObject.SetActive(false);
        }

        base.Awake();
    }

    private void TimeOut()
    {
        current = null;
        TryShow();
    }


    /// <summary>
    /// Скрыть текущий диалог, если он был.
    /// </summary>
    public void HideCurrent()
    {
        // Also requires the window to be visible, so a window still waiting on its show delay is
        // not hidden.
        if (IsShow && current.IsShow)
        {
            current.Hide();
        }
    }

    /// <summary>
    /// Показывает ли сейчас какой-либо диалог.
    /// </summary>
    public bool IsShow
    {
        get { return current != null; }
    }



    /// <summary>
    /// Отобразить диалоговое окно.
    /// </summary>
    /// <param name="type">Тип диалога.</param>
    /// <param name="iconName">Имя иконки диалога.</param>
    /// <param name="title">Тайтл диалога.</param>
    /// <param name="info">Информация диалога.</param>
    /// <param name="okCallback">Колбэк при OK.</param>
    /// <param name="cancelCallback">Колбэк при CANCEL.</param>
    /// <param name="showDuration">Продолжительность показа диалога.</param>
    /// <param name="delayBeforShow">Задержка перед показом диалога.</param>
    public void ShowDialog(DialogWindowType type, string iconName, string title, string info, EventDelegate.Callback okCallback, EventDelegate.Callback cancelCallback = null, float? showDuration = null, float delayBeforShow = 0f)
    {
        ShowDialog(new DialogInfo(type, iconName, title, info, okCallback, cancelCallback, showDuration, delayBeforShow));
    }

    protected override void OnDestroy()
    {
        dialogRequests.Clear();
        OnCloseDialog = null;
        base.OnDestroy();
    }
}
