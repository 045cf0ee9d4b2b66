/*
 * Shows the current daily quests as a list and keeps its layout in step as quests are collected or
 * skipped. Show binds one DailyTaskItem per quest, hides the rest, applies the StateData for that
 * quest count and packs the bound items into itemPositions. The item callbacks AwardGetted and
 * TaskSkiped hide the matching DailyTaskInfo slot and all later ones. They then relay out the
 * list, refill a skipped item after half a second, or go back when no quests remain. ShowTasksInfo
 * drives the compact DailyTaskInfo row separately.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


/// <summary>
/// One layout state: a position to move a root to and a height for a widget, given as a fraction of
/// its starting height.
/// </summary>
[Serializable]
public class StateData
{
    [SerializeField]
    private GameObject moveRoot;

    [SerializeField]
    private Transform moveTo;

    [SerializeField]
    private UIWidget sizeRoot;

    /// <summary>
    /// Size options
    /// </summary>
    [SerializeField]
    private float sizeyToPercent;

    /// <summary>
    /// Captured in Init, which must run before Apply or ApplyImmediate; the panel calls it from
    /// Start.
    /// </summary>
    private int startHeight;

    public void Init()
    {
        this.startHeight = this.sizeRoot.height;
    }

    public void Apply()
    {
        var moveTweener = moveRoot.GetComponent<TweenTransform>();
        // The component's curve is read before Begin and assigned to the tween that Begin returns.
        var curve = moveTweener.animationCurve;        

        // The move starts from the tweener's previous end point rather than the root's current
        // position.
        moveTweener = TweenTransform.Begin(moveRoot, 0.25f, moveTweener.to, moveTo);
        moveTweener.delay = 0.25f;
        moveTweener.animationCurve = curve;

        var sizeTweener = sizeRoot.GetComponent<TweenHeight>();
        curve = sizeTweener.animationCurve;
        // Rounds to the nearest pixel: startHeight 333 with sizeyToPercent 0.5 gives (int)(166.5 +
        // 0.5) = 167.
        sizeTweener = TweenHeight.Begin(this.sizeRoot, 0.25f, (int)(this.startHeight*this.sizeyToPercent+0.5f));
        sizeTweener.delay = 0.25f;
        sizeTweener.animationCurve = curve;
    }

    public void ApplyImmediate()
    {
		var moveTweener = TweenTransform.Begin( moveRoot, 0f, moveTo );
		moveTweener.delay = 0f;

        var sizeTweener = TweenHeight.Begin(sizeRoot, 0f, (int)(this.startHeight * this.sizeyToPercent + 0.5f));
        sizeTweener.delay = 0f;

		// Refreshes the widget's collider so the click area matches the new height at once.
		NGUITools.UpdateWidgetCollider( sizeRoot.gameObject );
    }
}

public class DailyTasksPanelControl : PanelControl
{
    [SerializeField]
    private StateData[] itemStates;

    [SerializeField]
    private DailyTaskItem[] items;

    [SerializeField]
    private Transform[] itemPositions;

    [SerializeField]
    private DailyTaskInfo[] tasks;

    [SerializeField]
    private UIWidget tasksBackground;

    [SerializeField]
    private UIEventListener backBtn;

    public void ShowTasksInfo()
    {
        var currentQuests = DailyQuestsManager.Instance.CurrentQuests;

        var delay = 0.5f;
        // Requires tasks to have at least as many slots as there are current quests. Show delays
        // step up as 0.5, 0.75, 1.0 seconds to stagger the slots.
        for (int i = 0; i < currentQuests.Length; i++)
        {
            // Removing before adding keeps a single ClickQuestInfo subscription per slot across
            // repeated calls.
            tasks[i].OnClick -= ClickQuestInfo;
            tasks[i].OnClick += ClickQuestInfo;
            tasks[i].Init( currentQuests[i] );
            tasks[i].ShowTask( delay );
            delay += 0.25f;
        }

        // The background fades in, after a 1 s delay, only when it is fully transparent.
        if ( currentQuests.Length > 0 && tasksBackground.alpha == 0f )
        {
            TweenAlpha.Begin( tasksBackground.gameObject, 0.5f, 1f ).delay = 1f;
        }
    }

    public override void Show()
    {
        var currentQuests = DailyQuestsManager.Instance.CurrentQuests;

        for (int i = 0; i < items.Length; i++)
        {
            if ( i < currentQuests.Length )
            {
                items[i].Init( currentQuests[i], AwardGetted, TaskSkiped );
                items[i].ShowTask( true );
            }
            else
            {
                items[i].HideTask( true );
            }
        }

        if ( currentQuests.Length > 0 )
        {
            // States are indexed by quest count minus one; with 3 quests itemStates[2] is applied.
            itemStates[currentQuests.Length - 1].ApplyImmediate();
            UpdateItemPositions( true );
        }

        base.Show();
    }

    protected override void Init()
    {
        backBtn.onClick = delegate ( GameObject target )
        {
            Back();
        };
    }

    protected override void Start()
    {
        foreach (var state in itemStates)
        {            
            state.Init();
        }

        base.Start();
    }

    private void AwardGetted( DailyQuest quest )
    {
        var needHide = false;

        // Once the slot holding the quest is found, it and every later slot are hidden.
        foreach( var i in tasks )
        {
            if ( i.IsMyQuest( quest ) || needHide )
            {
                needHide = true;
                i.HideTask();
            }
        }

        var currentQuests = DailyQuestsManager.Instance.CurrentQuests;

        if ( currentQuests.Length > 0 )
        {
            itemStates[currentQuests.Length - 1].Apply();
            UpdateItemPositions( false );
        }
        else
        {
            Back();
        }
    }

    private void TaskSkiped( DailyQuest quest, string newQuestId, DailyTaskItem item )
    {
        var needHide = false;

        foreach( var i in tasks )
        {
            if ( i.IsMyQuest( quest ) || needHide )
            {
                needHide = true;
                i.HideTask();
            }
        }

        var currentQuests = DailyQuestsManager.Instance.CurrentQuests;

        if (currentQuests.Length > 0)
        {
            // A non-empty id means the skipped item gets a replacement quest after a 0.5 s wait;
            // otherwise the list shrinks to the new count.
            if ( !newQuestId.IsNullOrEmpty() )
            {
                StartCoroutine( WaitAndInit( 0.5f, newQuestId, item ) );
            }
            else
            {
                itemStates[currentQuests.Length - 1].Apply();
                UpdateItemPositions(false);
            }
        }
        else
        {
            Back();
        }
    }

    private IEnumerator WaitAndInit(float delay, string questId, DailyTaskItem item)
    {
        yield return new WaitForSeconds( delay );
        item.Init( DailyQuestsManager.Instance.CurrentQuest( questId ), AwardGetted, TaskSkiped );
        item.ShowTask(false);
    }

    private void UpdateItemPositions(bool immediately)
    {
        var index = 0;
        // index counts only bound items; with items 0 and 2 bound, they take positions 0 and 1.
        for (var i = 0; i < items.Length; i++)
        {
            if (items[i].IsInit)
            {
                var tweener = items[i].Root.gameObject.GetComponent<TweenTransform>();
                var curve = tweener.animationCurve;

                tweener = TweenTransform.Begin(items[i].Root.gameObject, immediately ? 0f : 0.25f, tweener.to, itemPositions[index]);
                tweener.delay = immediately ? 0f : 0.25f;
                tweener.animationCurve = curve;

                ++index;
            }
        }
    }

    private void Back()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
        MenuManager.Instance.OnShowPrevious();
    }

    private void ClickQuestInfo( DailyTaskInfo info )
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        MenuManager.Instance.OnShowDailyTasks();
    }
}
