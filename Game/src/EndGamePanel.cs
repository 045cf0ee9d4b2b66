/*
 * The end-of-game results panel. On Show, when the result is Win, it reads the current reward,
 * animates the stars for the current stage's star quest, and writes the gold and experience labels
 * before the base Show runs. Each StarControl shows one quest description. If that star was
 * earned, its icon flies to the next free destination, which lights up when the flight ends, and
 * the text effect then starts a colour tween. The restart and continue buttons play a click sound
 * and call GameManager.
 */
using System;

using UnityEngine;

public class EndGamePanel : PanelControl
{
	/// <summary>
	/// A slot that a flying star lands in: icon is switched on when the flight ends, and to is the
	/// flight target.
	/// </summary>
	[Serializable]
	public class FlyStarDestination
	{
		public SpriteToggle icon;
		public Transform to;
		
	}
		
	[Serializable]
	public class StarControl
	{
		[SerializeField]
		private SpriteToggle icon;
		
		[SerializeField]
		private UILabel title;
		
		[SerializeField]
		private TweensPlayer flyEffect;
		
		[SerializeField]
		private ApplyTextEffect textEffect;
		
		[SerializeField]
		private TweensPlayer textColorEffect;
		
		private FlyStarDestination destination;
		
		/// <summary>
		/// Rewinds all three effects and shows the star icon switched off, so the control can be
		/// reused on a later Show.
		/// </summary>
		public void Init(string description)
		{
			this.flyEffect.ResetForForwardPlaying();
			this.textColorEffect.ResetForForwardPlaying();
			this.textEffect.ResetToBeginning();
			
			title.text = description;
			this.icon.gameObject.SetActive(true);
			this.icon.IsToggle = false;
		} // Init()
		
		/// <summary>
		/// Points the fly tween's transform target at the destination. The star icon switches on
		/// after showDelay and flies after flyDelay. Each finish handler removes itself, so it runs
		/// once per play.
		/// </summary>
		public void PlayEffect(float flyDelay, float showDelay, FlyStarDestination destination)
		{
			this.destination = destination;
			((this.flyEffect[
				TweeningParameter.Type.Position | TweeningParameter.Type.Rotation | TweeningParameter.Type.Scale
			]) [0] as TransformTweening).To = destination.to;
			
			this.flyEffect.Delay = flyDelay;
			this.icon.SetToggleAfter(showDelay, true);
			
			this.flyEffect.PlayForward();
			this.flyEffect.OnFinished += this.PlayFlyEffectDone;
			
			this.textEffect.Play(flyDelay);
			this.textEffect.OnFinished += this.PlayTextEffectDone;
		} // PlayEffect()
		
		/// <summary>
		/// Lights the destination icon and hides the flying star once the flight ends.
		/// </summary>
		private void PlayFlyEffectDone(TweensPlayer effect)
		{
			effect.OnFinished -= this.PlayFlyEffectDone;
			
			this.destination.icon.IsToggle = true;
			this.icon.gameObject.SetActive(false);
		} // PlayFlyEffectDone()
		
		private void PlayTextEffectDone(ApplyTextEffect effect)
		{
			effect.OnFinished -= this.PlayTextEffectDone;
			
			this.textColorEffect.PlayForward();
		} // PlayTextEffectDone()
	} // StarControl class
		
	[SerializeField]
	private UILabel runeLbl;
	
	[SerializeField]
	private UILabel experienceLbl;
	
	[SerializeField]
	private StarControl[] star;
	
	[SerializeField]
	private FlyStarDestination[] destinations;
	
	[SerializeField]
	private UIButton restartBtn;
	
	[SerializeField]
	private UIButton continueBtn;
	
	#region Buttons
	
	protected override void Init()
	{
		if(restartBtn != null)
			restartBtn.onClick.Add(new EventDelegate(this.RestartGame));
		
		if(continueBtn != null)
			continueBtn.onClick.Add(new EventDelegate(this.OpenMenu));
	} // Init()
	
	#endregion
	
	#region Start, Restart
	
	public override void Show()
	{
		if(GameManager.ResultGame == GameResultEnum.Win)
		{
			RewardContainer reward = SingletonMonoBehaviour<AdventureModeManager>.Instance.CurrentReward;
			
			this.InitStars();
			this.SetGold(reward.awardGold);
			this.SetExperience(reward.awardExperience, reward.obtainedExperience);
		}
		
		base.Show();
	} // Show()
	
	#endregion
	
	#region Stars
	
	private void InitStars()
	{
		StageSettings episodeStageSettings = SingletonMonoBehaviour<AdventureModeManager>.Instance.CurrentEpisodeSettings;
		
		StarQuest quest = SingletonMonoBehaviour<StarQuestsManager>.Instance.GetByQuestBy(episodeStageSettings.StarQuestId);
		
		// All destinations start switched off, so only the stars earned in this result light up.
		foreach(FlyStarDestination destination in this.destinations)
			destination.icon.IsToggle = false;
		
		// Init star controls
		float starEffectDelay = .5f;
		
		int currentDestinationId = 0;
		
		// Earned stars take destinations in order and each gets a fly delay 0.5 seconds later than
		// the last, with its icon shown 0.25 seconds before flying. For example, if stars 0 and 2
		// are earned, star 0 flies to destination 0 at 0.5 (shown at 0.25), and star 2 flies to
		// destination 1 at 1.0 (shown at 0.75).
		for(int i = 0; i < 3; i++)
		{
			star[i].Init(quest.Description[i]);
			
			if(quest.StarGetted[i])
			{
				star[i].PlayEffect(starEffectDelay, starEffectDelay - 0.25f, this.destinations[currentDestinationId]);
				
				currentDestinationId++;
				starEffectDelay += .5f;
			}
		}
	} // InitStars()
	
	#endregion

	#region Message handlers
	
	private void RestartGame()
	{
		AudioManager.PlayGUIsound(GuiSounds.Click);
		SingletonMonoBehaviour<GameManager>.Instance.Restart();
	} // RestartGame()
	
	private void OpenMenu()
	{
		AudioManager.PlayGUIsound(GuiSounds.Click);
		SingletonMonoBehaviour<GameManager>.Instance.OpenMenu();
	}
	
	private void SetGold(int award)
	{
		// The format groups digits with spaces, and Trim drops the leading spaces left by unused
		// placeholders, so 12345 becomes "12 345". Zero or negative amounts show "0".
		runeLbl.text = "(gold) +" + (award > 0 ? award.ToString("### ### ###").Trim() : "0");
	}
	
	private void SetExperience(int award, int gettedInGame)
	{
		// Experience earned during the game is added to the reward before formatting.
		award += gettedInGame;
		experienceLbl.text = "+" + (award > 0 ? award.ToString("### ### ###").Trim() : "0");
	}
	
	#endregion
} // EndGamePanel class
