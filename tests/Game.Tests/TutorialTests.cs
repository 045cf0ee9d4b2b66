using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The first-run tutorial: the first-login panel's Skip starts stage 1, whose level plays the tutorial's first part
/// (walk to the portal, fight a wave, defend the altar); once won, the part's number is kept in the stage progress and
/// the stage is not played as the tutorial again.
/// </summary>
public class TutorialTests
{
	const int Second = 30;

	static readonly FieldInfo OkButton = typeof(DialogWindow).GetField("okButton", BindingFlags.Instance | BindingFlags.NonPublic);

	/// <summary>
	/// Waits for the quest's dialog to be clickable and taps its ok button.
	/// </summary>
	static void CloseDialog()
	{
		UIButton ok = (UIButton)OkButton.GetValue(DialogWindowManager.Instance.GetComponentsInChildren<TutorialDialogWindow>(true).First());
		Assert.True(GameRun.Until(() => ok.gameObject.activeInHierarchy && ok.collider.enabled, 10 * Second), "the quest's dialog shows");
		Host.Program.Click(ok.gameObject);
	}

	[Fact]
	public void FirstPartPlayedFromItsStartCompletesItsQuestsInOrderAndIsNotPlayedAgain()
	{
		string data = GameRun.Start();
		Assert.True(GameRun.Until(() => GameRun.Active("skipBtn") != null, 5 * Second), "the first-login panel shows");
		Assert.True(GameRun.Click("skipBtn"));
		Assert.True(GameRun.Until(() => TutorialManager.DoesInstanceExist() && HeroManager.CurrentHero != null, 20 * Second), "the tutorial level starts");
		var activated = new List<string>();
		bool done = false;
		TutorialManager tutorial = TutorialManager.Instance;
		activated.Add(tutorial.CurrentQuest.GetType().Name);
		tutorial.OnQuestActivated += () => activated.Add(tutorial.CurrentQuest.GetType().Name);
		tutorial.OnTutorialDone += () => done = true;
		Assert.Equal(0, TutorialManager.TutorialNumber);

		// The portal: the hero walks into its trigger once the dialog is read.
		CloseDialog();
		GameRun.Tap(Host.TutorialScene.PortalPosition);
		Assert.True(GameRun.Until(() => activated.Count == 2, 20 * Second), "the hero reaches the portal");

		// The first wave, shown from the air, then fought; then the altar is defended from the second.
		CloseDialog();
		Assert.True(GameRun.Fight(() => activated.Count == 3, 90 * Second), "the first wave is beaten");
		CloseDialog();
		Assert.True(GameRun.Fight(() => GameManager.IsGameOver, 120 * Second), "the stage ends");

		Assert.Equal(new[] { "GoToPortalQuest", "KillWaveQuest", "DefendBaseQuest" }, activated);
		Assert.True(done, "the part is done");
		Assert.Equal(GameResultEnum.Win, GameManager.ResultGame);
		Assert.Equal(1, TutorialManager.TutorialNumber);

		// The stage started again from the saved profile: no tutorial, the start dialog comes first.
		GameRun.Start("Level_001", data);
		GameRun.Frames(2 * Second);
		Assert.Equal(1, TutorialManager.TutorialNumber);
		Assert.False(TutorialManager.NeedPlayTutorial);
		Assert.Null(HeroManager.CurrentHero);
		Assert.True(UnityEngine.Object.FindObjectOfType<StartDialogWindow>().IsShow, "the start dialog shows");
		Assert.Null(GameRun.Active("questTitleLbl"));
	}
}
