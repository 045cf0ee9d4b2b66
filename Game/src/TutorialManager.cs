/*
 * Runs the tutorial part that matches the player's progress. Init picks the set at index
 * TutorialNumber, initialises its quests and waits for game start; otherwise it releases every
 * quest and destroys itself. At start the first quest is activated. Each finished quest is
 * released and the next one activated, and after the last one DoneTutorial restores normal game
 * flags and logs an analytics event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : SingletonMonoBehaviour<TutorialManager>
{
	[System.Serializable]
	private class TutoriaSet
	{
		public string[] wavePresets;

		public TutorialQuest[] quests;
	}

	[SerializeField]
	private ComicsPanelControl comics;

	[SerializeField]
	private TutoriaSet[] sets;

	[SerializeField]
	private UILabel questTitleLbl;

	[SerializeField]
	private GameObject[] waveIdentifiers;

	private int currentQuest;

	private TutoriaSet currentSet;

	/// <summary>
	/// With TutorialNumber 2, for example, this is true if no stage is selected, or if the selected
	/// stage is normal stage 3 of episode 1.
	/// </summary>
	public static bool NeedPlayTutorial
	{
		get
		{
			if (TutorialNumber < 4)
			{
				if (AdventureModeManager.SelectedStage == null)
				{
					return true;
				}
				if (AdventureModeManager.SelectedStage.Episode == 1 && AdventureModeManager.SelectedStage.Type.Equals(StageType.Normal))
				{
					return AdventureModeManager.SelectedStage.Stage - 1 == TutorialNumber;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Checks normal stages 1 to 5 of episode 1 in order and returns one less than the index of the
	/// first stage whose unlock condition is not done. Stage 1 not done gives -1; stages 1 to 3
	/// done but not 4 gives 2; all five done gives 4.
	/// </summary>
	public static int TutorialNumber
	{
		get
		{
			for (int i = 0; i <= 4; i++)
			{
				if (!SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageSettings(1, i + 1, StageType.Normal).ConditionUnlock.IsDone())
				{
					return i - 1;
				}
			}
			return 4;
		}
	}

	public string[] WavePresets
	{
		get
		{
			return (currentSet != null) ? currentSet.wavePresets : null;
		}
	}

	public TutorialQuest CurrentQuest
	{
		get
		{
			// Needs currentSet to be set; an index past the last quest gives null, which
			// QuestDoneEvent reads as the end of the tutorial.
			if (currentQuest >= 0 && currentQuest <= currentSet.quests.Length - 1)
			{
				return currentSet.quests[currentQuest];
			}
			return null;
		}
	}

	public event System.Action OnQuestActivated;

	public event System.Action OnQuestDone;

	public event System.Action OnTutorialDone;

	public void Init()
	{
		if (NeedPlayTutorial)
		{
			currentSet = sets[TutorialNumber];
			TutorialQuest[] quests = currentSet.quests;
			foreach (TutorialQuest tutorialQuest in quests)
			{
				tutorialQuest.Init();
				tutorialQuest.OnQuestActivated += QuestActivatedEvent;
				tutorialQuest.OnQuestDone += QuestDoneEvent;
			}
			GameManager.OnStartGame += RunTutorial;
			foreach (GameObject waveIdentifier in waveIdentifiers)
			{
				waveIdentifier.SetActive(false);
			}
			questTitleLbl.gameObject.SetActive(true);
			if (comics != null)
			{
				comics.Show();
			}
		}
		else
		{
			Relese();
		}
	}

	private void Relese()
	{
		foreach (TutoriaSet tutoriaSet in sets)
		{
			TutorialQuest[] quests = tutoriaSet.quests;
			foreach (TutorialQuest tutorialQuest in quests)
			{
				tutorialQuest.Relese();
			}
		}
		Object.Destroy(base.gameObject);
		if (comics != null)
		{
			Object.Destroy(comics.gameObject);
		}
	}

	private void QuestActivatedEvent(TutorialQuest quest)
	{
		if (this.OnQuestActivated != null)
		{
			this.OnQuestActivated();
		}
		questTitleLbl.text = quest.Title;
	}

	private void QuestDoneEvent(TutorialQuest quest)
	{
		quest.Relese();
		// The next quest is activated before OnQuestDone is raised, so listeners already see the
		// new CurrentQuest.
		currentQuest++;
		if (CurrentQuest != null)
		{
			CurrentQuest.Activate();
		}
		else
		{
			DoneTutorial();
		}
		if (this.OnQuestDone != null)
		{
			this.OnQuestDone();
		}
	}

	private IEnumerator PendingRunTutorial()
	{
		// Waits a single frame if no hero exists yet; it does not loop.
		if (HeroManager.CurrentHero == null)
		{
			yield return null;
		}
		GameManager.OnStartGame -= RunTutorial;
		currentQuest = 0;
		// Regeneration places stay off for the whole tutorial until DoneTutorial turns them back
		// on.
		RegenerationPlace.useRegenerationPlaces = false;
		CurrentQuest.Activate();
	}

	private void RunTutorial()
	{
		StartCoroutine("PendingRunTutorial");
	}

	private void DoneTutorial()
	{
		RegenerationPlace.useRegenerationPlaces = true;
		HUDPanelControl.LockShowShopButton = false;
		HeroManager.CurrentHero.ManualLockMove = false;
		if (questTitleLbl != null)
		{
			questTitleLbl.gameObject.SetActive(false);
		}
		AnalyticsManager.LogEvent("Tutorial Done", new Dictionary<string, object>
		{
			{
				"Part",
				TutorialNumber
			}
		}, AnalyticsPlugins.Both);
		if (this.OnTutorialDone != null)
		{
			this.OnTutorialDone();
		}
	}
}
