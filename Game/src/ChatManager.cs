/*
 * Shows short preset chat messages in a fixed stack of labels and sends each one to the server
 * through RequestManager with the player's name. Say shows the message locally first, then sends
 * it. Each shown message restarts one shared timer, and when that timer runs out every label is
 * blanked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class ChatManager : SingletonMonoBehaviour<ChatManager>
{
    [SerializeField]
    private List<UILabel> messageLbls = new List<UILabel>();
    [SerializeField]
    private float lifeTime = 3f;
    private Timer lifeTimer;

    /// <summary>
    /// Created on first access from TimerManager for this object and reused afterwards, so every
    /// message shares one countdown.
    /// </summary>
    public Timer LifeTimer
    {
        get
        {
            if (lifeTimer == null)
            {
                lifeTimer = SingletonMonoBehaviour<TimerManager>.Instance.GetTimer(base.gameObject, false);
            }
            return this.lifeTimer;
        }
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void Say(ChatMessages msgType)
    {
        this.Hear(msgType);
        SingletonMonoBehaviour<RequestManager>.Instance.SendChatMessage(PlayersManager.UserName, this.GetMsgTextByType(msgType));
    }

    private void Hear(ChatMessages msgType)
    {
        this.LifeTimer.StopTimer();
        this.LifeTimer.StartTimer(lifeTime);
        // Removing the handler before adding it keeps a single ClearChat subscription instead of
        // adding one per message.
        this.LifeTimer.OnTimeOutTick -= new Action<Timer>(this.ClearChat);
        this.LifeTimer.OnTimeOutTick += new Action<Timer>(this.ClearChat);
        // Walks from the end so each text moves one label down before that label is overwritten.
        // With three labels, label 1 goes to 2, then 0 goes to 1, and the oldest text is dropped;
        // label 0 must exist for the new text.
        for (int i = this.messageLbls.Count - 2; i > -1; i--)
        {
            this.messageLbls[i + 1].text = this.messageLbls[i].text;
        }
        this.messageLbls[0].text = this.GetMsgTextByType(msgType);
    }

    private void ClearChat(Timer timer)
    {
        timer.StopTimer();
        foreach (UILabel item in this.messageLbls)
        {
            item.text = string.Empty;
        }
    }

    private string GetMsgTextByType(ChatMessages type)
    {
        switch (type)
        {
            case ChatMessages.First:
                return "Cover me";
            case ChatMessages.Second:
                return "Go! Go! Go!";
            case ChatMessages.Third:
                return "Sector Clear";
            case ChatMessages.Fourth:
                return "Enemy down";
            case ChatMessages.Fifth:
                return "Storm the Front";
            case ChatMessages.Sixth:
                return "Stick Together Team";
            default:
                return "Empty";
        }
    }
}
