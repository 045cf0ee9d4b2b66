/*
 * Shows one daily quest as a full list entry with icon, description, progress, award and the
 * buttons to collect or skip. Init binds a quest and two callbacks from the owning panel. The
 * collect button calls GetAward, and the skip button calls SkipTask but is wired only for
 * unfinished quests. Either path fades the item out, unbinds the quest so IsInit turns false, then
 * passes the old quest to its callback. A granted award also plays a fly effect, and when that
 * effect ends the gold or rune counters are refreshed through CountersManager.
 */
using System;
using UnityEngine;

public class DailyTaskItem : MonoBehaviour
{
    [SerializeField]
    private UIWidget root;

    [SerializeField]
    private UISprite icon;

    [SerializeField]
    private UIButton skipTask;

    [SerializeField]
    private UILabel description;

    [SerializeField]
    private DailyTaskProgress indicator;

    [SerializeField]
    private UIProgressBar progress;

    [SerializeField]
    private UIButton getAward;

    [SerializeField]
    private GameObject awardGetRoot;

    [SerializeField]
    private GameObject awardInfoRoot;

    [SerializeField]
    private UILabel awardGetCount;

    [SerializeField]
    private UILabel awardInfoCount;

    [SerializeField]
    private string flyGoldEffectId;

    [SerializeField]
    private string flyRuneEffectId;

    private DailyQuest myQuest = null;
    public UIWidget Root
    {
        get
        {
            return root;
        }
    }

    /// <summary>
    /// DailyTasksPanelControl.UpdateItemPositions reads this to pack only bound items into
    /// positions.
    /// </summary>
    public bool IsInit
    {
        get
        {
            return myQuest != null;
        }
    }

	private Action<DailyQuest> awardGettedCallback;
	private Action<DailyQuest, string, DailyTaskItem> skipTaskCallback;

    public void Init( DailyQuest quest, Action<DailyQuest> awardGettedCallback, Action<DailyQuest, string, DailyTaskItem> skipTaskCallback )
    {
        this.awardGettedCallback = awardGettedCallback;
		this.skipTaskCallback = skipTaskCallback;
        myQuest = quest;

        // Both click lists are cleared before wiring so re-initialising a reused item does not
        // stack handlers.
        getAward.onClick.Clear();
        getAward.onClick.Add( new EventDelegate( GetAward ) );

        skipTask.onClick.Clear();

        icon.spriteName = quest.IconName;
        description.text = quest.Description;

        var isDone = quest.IsDone;

        if ( isDone )
        {
            indicator.ShowSuccesImmediate();
            indicator.BlinkingSelector();
			BlinkingSelector();
        }
        else
        {
            indicator.UpdateCounter( quest.CurrentProgress, quest.TargetProgress );
            indicator.ShowProgressImmediate();
			indicator.HideSelector( true );
			HideSelector( true );
            // Only unfinished quests get a skip handler.
            skipTask.onClick.Add( new EventDelegate( SkipTask ) );
        }
		// A finished quest's skip button is made invisible; its click list stays empty.
		skipTask.GetComponent< UIRect >().alpha = isDone ? 0f : 1f;        
        progress.value = quest.Progress;
        awardInfoRoot.SetActive( !isDone );

        if ( quest.AwardType == PriceTypeEnum.Gold )
        {
            // The custom format groups digits with a space and Trim drops the leading space. For
            // example, 12500 gives "12 500", 500 gives "500", 1234567 gives "1234 567", and 0
            // gives an empty string.
            awardInfoCount.text = "(gold)\n" + quest.Award.ToString( "### ###" ).Trim();
            awardGetCount.text = "(gold) " + quest.Award.ToString( "### ###" ).Trim();
        }

        if ( quest.AwardType == PriceTypeEnum.Rune )
        {
            awardInfoCount.text = "(rune)\n" + quest.Award.ToString( "### ###" ).Trim();
            awardGetCount.text = "(rune) " + quest.Award.ToString( "### ###" ).Trim();
        }

        awardGetRoot.SetActive( isDone );
    }

    public void ShowTask( bool immediately )
    {
        TweenAlpha.Begin( root.gameObject, immediately ? 0f : 0.25f, 1f );
    }

    public void HideTask( bool immediately )
    {
        HideSelector( immediately );
        TweenAlpha.Begin( root.gameObject, immediately ? 0f : 0.25f, 0f );
    }

    public void ShowSelector()
    {
        indicator.ShowSelector();
    }

    public void HideSelector(bool immediately)
    {
        indicator.HideSelector( immediately );
    }

    public void BlinkingSelector()
    {
        indicator.BlinkingSelector();
    }

    private void GetAward()
    {
        if ( myQuest != null )
        {
            if (myQuest.TryGetAward())
            {
                PlayFlyEffect();
                AudioManager.PlayGUIsound(GuiSounds.CompleteQuest);
            }

            // The item fades out whether or not TryGetAward succeeded.
            HideTask(false);

            // myQuest is cleared before the callback, so the panel already sees IsInit as false
            // when it relays out the items.
            var quest = myQuest;
            myQuest = null;

            if (awardGettedCallback != null)
            {
                awardGettedCallback(quest);
            }
        }
    }

    private void SkipTask()
    {
        if ( myQuest != null )
        {
            // The returned id may be null or empty. The panel refills this item only when the id
            // is non-empty.
            var newQuestId = myQuest.TryReplace();

            HideTask( false );

            var quest = myQuest;
            myQuest = null;

            if ( skipTaskCallback != null )
            {
                skipTaskCallback( quest, newQuestId, this );
            }
        }
    }

    private void PlayFlyEffect()
    {
        // Reads myQuest, so GetAward must call this before it clears the field.
        if ( myQuest.AwardType == PriceTypeEnum.Gold )
        {
            PlayGoldFlyEffect();
        }
        else if ( myQuest.AwardType == PriceTypeEnum.Rune )
        {
            PlayRuneFlyEffect();
        }
    }

    private void PlayGoldFlyEffect()
    {
        var playerEffect = FlyEffectsControl.GetFlyEffectById( flyGoldEffectId );

        if ( playerEffect != null )
        {
            // The effect's first position tween starts from this item's award label, so the effect
            // flies out of the entry.
            var pos = (TransformTweening)playerEffect[TweeningParameter.Type.Position][0];
            pos.From = awardGetCount.cachedTransform;

            playerEffect.ResetForForwardPlaying();
            playerEffect.PlayForward();
            playerEffect.OnFinished += PlayGoldEffectDone;
        }
        else
        {
            // Without an effect the completion step runs directly, so the sound and counter
            // refresh still happen.
            PlayGoldEffectDone( null );
        }
    }

    private void PlayRuneFlyEffect()
    {
        var playerEffect = FlyEffectsControl.GetFlyEffectById( flyRuneEffectId );

        if ( playerEffect != null )
        {
            var pos = (TransformTweening)playerEffect[TweeningParameter.Type.Position][0];
            pos.From = awardGetCount.cachedTransform;

            playerEffect.ResetForForwardPlaying();
            playerEffect.PlayForward();
            playerEffect.OnFinished += PlayRuneEffectDone;
        }
        else
        {
            PlayRuneEffectDone( null );
        }
    }

    private void PlayGoldEffectDone( TweensPlayer effect )
    {
        if ( effect != null )
        {
            effect.OnFinished -= PlayGoldEffectDone;
            Destroy( effect.gameObject );
        }

        AudioManager.PlayGUIsound( GuiSounds.Gold );

        // The counter refresh waits for the fly effect to finish instead of running when the award
        // is granted.
        CountersManager.UpdateCounters( CouterValueType.Gold );
    }

    private void PlayRuneEffectDone( TweensPlayer effect )
    {
        if ( effect != null )
        {
            effect.OnFinished -= PlayRuneEffectDone;
            Destroy( effect.gameObject );
        }

        AudioManager.PlayGUIsound( GuiSounds.Rune );

        CountersManager.UpdateCounters( CouterValueType.Rune );
    }
}
