/*
 * Base component for a tutorial quest, holding serialized id, title, info, person and icon strings
 * and two events. Activate raises OnQuestActivated, and the protected Done logs a "Finished"
 * analytics event and then raises OnQuestDone. Relese drops every subscriber of both events, so
 * neither event reaches handlers attached before it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class TutorialQuest : MonoBehaviour
{


    #region Constants
    #endregion

    #region Delegate Events
    public event Action<TutorialQuest> OnQuestActivated;
    public event Action<TutorialQuest> OnQuestDone;
    #endregion

    #region Private Fields
    [SerializeField]
    protected string id;
    [SerializeField]
    protected string title;
    [SerializeField]
    protected string info;
    [SerializeField]
    protected string personName;
    [SerializeField]
    protected string iconName;
    #endregion

    #region Properties

    public string Id
    {
        get
        {
            return id;
        }
    }

    public string Title
    {
        get
        {
            // Title, Info and PersonName localize the serialized key on every read and never cache
            // the result.
            return title.Localized();
        }
    }

    public string Info
    {
        get
        {
            return info.Localized();
        }
    }

    public string PersonName
    {
        get
        {
            return personName.Localized();
        }
    }
    #endregion

    #region Public Methods
    public virtual void Init()
    {
    }

    public virtual void Activate()
    {
        if (OnQuestActivated != null)
            OnQuestActivated(this);
    }

    public virtual void Relese()
    {
        OnQuestActivated = null;
        OnQuestDone = null;
    }
    #endregion

    #region Protected & Private Methods
    protected void Done()
    {
        // The analytics event is sent before OnQuestDone subscribers run.
        SendEvent("Finished");
        if (OnQuestDone != null)
            OnQuestDone(this);
    }

    protected void SendEvent(string action)
    {
        Dictionary<string, object> dict;
        dict = new Dictionary<string, object>();
        dict.Add("id", this.id);
        dict.Add("Action", action);
        // Each event carries the quest id under "id" and the action name under "Action".
        AnalyticsManager.LogEvent("Tutorial Quest", dict, AnalyticsPlugins.Both);
    }
    #endregion

}
