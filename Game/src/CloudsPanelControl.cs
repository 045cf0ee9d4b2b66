/*
 * Hides map clouds over episodes the current player has reached. Init checks the first normal
 * stage of episodes 3, 5 and 7 and shows clouds[0], [1] and [2] only while that stage is locked,
 * counting a missing stage as locked. Start ties Init to the player rewrite, creation and change
 * events, and OnDestroy unties it.
 */
using UnityEngine;

public class CloudsPanelControl : CachedMonoBehaviour {

	[SerializeField]
	private GameObject[] clouds;

	public void UnlockEpisod(int episod)
	{
		// Episode numbers start at 1, so episode 2 fades clouds[1], and numbers past the array are
		// ignored.
		if(episod-1 < clouds.Length)
		{
			TweenAlpha.Begin(clouds[episod-1], 0.1f, 0f);
		}
	}

	public void Show()
	{
		Init();
	}

	void Start()
	{
		// Removing before adding keeps this instance's Init on each static event at most once.
		PlayersManager.OnCurrentPlayerRewriteOnClient -= Init;
		PlayersManager.OnCurrentPlayerRewriteOnClient += Init;

		PlayersManager.OnCurrentPlayerRewriteOnServer -= Init;
		PlayersManager.OnCurrentPlayerRewriteOnServer += Init;

		PlayersManager.OnCurrentPlayerCreateOnServer -= Init;
		PlayersManager.OnCurrentPlayerCreateOnServer += Init;

		PlayersManager.OnCurrentPlayerChanged -= Init;
		PlayersManager.OnCurrentPlayerChanged += Init;
	}

	private void Init()
	{
		var stageCond = SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageSettings(3, 1, StageType.Normal);
		clouds[0].SetActive(!stageCond.ConditionUnlock.IsDone());

		stageCond = SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageSettings(5, 1, StageType.Normal);
		if(stageCond!=null)
		{	
			clouds[1].SetActive(!stageCond.ConditionUnlock.IsDone());
		}
		else
		{
			clouds[1].SetActive(true);
		}

		stageCond = SingletonMonoBehaviour<AdventureModeManager>.Instance.GetStageSettings(7, 1, StageType.Normal);
		if(stageCond!=null)
		{	
			clouds[2].SetActive(!stageCond.ConditionUnlock.IsDone());
		}
		else
		{
			clouds[2].SetActive(true);
		}
	}

	void OnDestroy()
	{
		PlayersManager.OnCurrentPlayerRewriteOnClient -= Init;
		PlayersManager.OnCurrentPlayerRewriteOnServer -= Init;
		PlayersManager.OnCurrentPlayerCreateOnServer -= Init;
		PlayersManager.OnCurrentPlayerChanged -= Init;
	}
}
