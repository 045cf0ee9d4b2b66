/*
 * Respawn panel shown when the hero dies. Show does nothing after game over. Otherwise it plays
 * the death sound, fills in the rune price and starts receiving remaining-time updates from
 * RespawnHeroManager. The rune button asks that manager for an immediate respawn. Game over hides
 * the panel.
 */
using System;
using UnityEngine;

public class RespawnPanelControl : PanelControl
{
	[SerializeField]
	private UIButton	runeBtn;
	[SerializeField]
	private UILabel	timer;
	[SerializeField]
	private UILabel	cost;
	
	[SerializeField]
	private string	costFormat;

	public override void Show()
	{
		if (GameManager.IsGameOver)
			return;

		AudioManager.PlayGUIsound(GuiSounds.HeroDie);
		InitFields();
		base.Show();
	}

	private void InitFields()
	{
		SetRunePrice(SingletonMonoBehaviour<RespawnHeroManager>.Instance.RespawnByRuneCost);
		// From here on every remaining-time report rewrites the timer label through SetTime.
		SingletonMonoBehaviour<RespawnHeroManager>.Instance.OnRespawnRemainingTime += SetTime;
	}

	protected override void Init()
	{
		runeBtn.onClick.Clear();
		runeBtn.onClick.Add(new EventDelegate(ByForTheRune));

		GameManager.OnGameOver += Hide;
	}

	protected override void Relese()
	{
		GameManager.OnGameOver -= Hide;
	}

	private void SetRunePrice(int amount)
	{
		// In Adventure mode while the tutorial still needs playing, the price shows as free
		// instead of the amount.
		if (GameModeManager.CurrentMode == GameModeEnum.Adventure && TutorialManager.NeedPlayTutorial)
			cost.text = "GS_Respawn_free".Localized();
		else
			cost.text = string.Format(costFormat.Localized(), amount.ToString("### ###").Trim());
	}

	private void ByForTheRune()
	{
		if (GameManager.IsGameOver)
			return;

		AudioManager.PlayGUIsound(GuiSounds.Click);

		SingletonMonoBehaviour<RespawnHeroManager>.Instance.RespawnByRune();
	}

	/// <summary>
	/// Tenths come from Milliseconds / 100. For example, 75.3 s gives "01:15", 12.3 s gives "12,3"
	/// and 7.45 s gives "7,4".
	/// </summary>
	private void SetTime(float time)
	{
		TimeSpan span = TimeSpan.FromSeconds(time);

		if (span.Minutes != 0)
			timer.text = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
		else if (span.Seconds < 10)
			timer.text = string.Format("{0:D1},{1:D1}", span.Seconds, span.Milliseconds / 100);
		else
			timer.text = string.Format("{0:D2},{1:D1}", span.Seconds, span.Milliseconds / 100);
	}
}
