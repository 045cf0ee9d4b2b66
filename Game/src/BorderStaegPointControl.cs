/*
 * Stage point at an episode border, gated by stars through its EpisodesConditionUnlockStage
 * condition. Star progress shows as "current/required" and fades out once it is reached. The
 * counter appears only when the first normal stage of the previous episode is unlocked. The bridge
 * art switches by isUnlocked.
 */
using UnityEngine;

public class BorderStaegPointControl : StagePointControl {

	[SerializeField]
	protected UIWidget amountPreviousEpisodeStarsRoot;
	[SerializeField]
	protected UILabel amountPreviousEpisodeStarsLbl;

	[SerializeField]
	protected GameObject starsCounter;

	[SerializeField]
	protected GameObject lockedBridge;
	[SerializeField]
	protected GameObject unlockedBridge;

	public int NeedStars
	{
		get {
			var cond = (EpisodesConditionUnlockStage)StageSettings.ConditionUnlock;
			// Stars still missing; for example 30 required with 24 collected gives 6, and the
			// result turns negative once collected stars exceed the requirement.
			return cond.amountStars - cond.CurrentStars;
		}
	}

	public override void UpdateControl ()
	{
		base.UpdateControl ();
		if(StageSettings == null)
			return;
		EpisodesConditionUnlockStage cond = (EpisodesConditionUnlockStage)StageSettings.ConditionUnlock;

		StageSettings prevEpStage = SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageSettings(cond.previousEpisode, 1, StageType.Normal);
		if(!prevEpStage.ConditionUnlock.IsDone())
		{
			starsCounter.SetActive(false);
		}
		else
		{
			starsCounter.SetActive(true);
		}

		amountPreviousEpisodeStarsLbl.text = cond.CurrentStars + "/" + cond.amountStars;
		amountPreviousEpisodeStarsRoot.alpha = cond.CurrentStars < cond.amountStars ? 1f : 0f;

		lockedBridge.SetActive(!isUnlocked);
		unlockedBridge.SetActive(isUnlocked);
	}
}
