using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero's abilities, talents, bottles and boosts in a stage: the HUD's ability buttons (ability1Btn..ability3Btn)
/// and bottle buttons (thing1Btn, thing2Btn), the talent tree opened from the hero icon, the boosters of the start stage
/// panel.
/// </summary>
public class AbilityTests
{
	const int Second = 30;

	/// <summary>
	/// The first stage played again once it has a star (no tutorial, the waves come): the start dialog is accepted and
	/// the hero spawns. Before, the profile is prepared in a first run of that data folder.
	/// </summary>
	static Hero Stage(Action prepare = null)
	{
		string data = GameRun.Start("Level_001");
		GameRun.Frames(2);
		PlayersManager.Instance.SetStarsForStage("1_1", new[] { true, false, false });
		if (prepare != null)
			prepare();
		PlayersManager.SaveProfile();
		return Replay(data);
	}

	/// <summary>
	/// The first stage started again in that data folder: its start dialog is accepted and the hero spawns.
	/// </summary>
	static Hero Replay(string data)
	{
		GameRun.Start("Level_001", data);
		GameRun.Frames(2);
		UIButton ok = (UIButton)typeof(DialogWindow).GetField("okButton", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(UnityEngine.Object.FindObjectOfType<StartDialogWindow>());
		Assert.True(GameRun.Until(() => ok.collider.enabled, 60), "the start dialog shows");
		Host.Program.Click(ok.gameObject);
		Assert.True(GameRun.Until(() => HeroManager.CurrentHero != null, 30));
		return HeroManager.CurrentHero;
	}

	static AbilityBase Ability(Hero hero, string id)
	{
		return hero.Abilities.Single(a => a.Id == id);
	}

	/// <summary>
	/// Learns an ability in the talent tree (opened by a tap on the hero icon): its node, then the description's upgrade.
	/// </summary>
	internal static void Learn(string node)
	{
		Assert.True(GameRun.Click("heroIcon"));
		Assert.True(GameRun.Click("talent_" + node));
		// The description fades in after a tenth of a second; its button can be tapped once it shows.
		Assert.True(GameRun.Until(() => GameRun.Click("upgradeBtn"), 30));
		Assert.True(GameRun.Click("closeTalentTreeBtn"));
	}

	[Fact]
	public void AnAbilityWithEnoughManaHitsTheEnemiesInReachCostsItsManaAndWaitsForItsCooldown()
	{
		Hero hero = Stage();
		AbilityBase kick = Ability(hero, "LionRoundKick");
		Learn("ability2");
		int activations = 0;
		var healthAtStart = new System.Collections.Generic.Dictionary<Enemy, int>();
		int manaAtStart = 0;
		AbilitiesManager.OnAbilityAnimationStarted += delegate
		{
			manaAtStart = hero.Mana;
			foreach (Enemy enemy in EnemyManager.Instance.EnemiesInGame)
				healthAtStart[enemy] = enemy.Health;
		};
		Enemy[] hit = null;
		int manaAfter = 0;
		AbilitiesManager.OnAbilityActivated += delegate(AbilityBase ability, Hero owner)
		{
			activations++;
			manaAfter = owner.Mana;
			hit = EnemyManager.Instance.GetEnemiesInRange(owner.Position, 5f).Cast<Enemy>().ToArray();
		};
		Assert.True(GameRun.Until(() => EnemyManager.Instance.EnemiesInGame.Any(e => !e.IsDeath && (e.Position - hero.Position).magnitude < 4.5f), 60 * Second), "an enemy comes near the hero");

		Assert.True(GameRun.Click("ability2Btn"));
		Assert.True(GameRun.Until(() => activations == 1, Second), "the kick lands");

		Assert.Equal(manaAtStart - 20, manaAfter);
		Assert.NotEmpty(hit);
		foreach (Enemy enemy in hit)
			Assert.True(enemy.Health < healthAtStart[enemy], "each enemy in reach is hit");
		Assert.Equal(AbilityState.Recharge, kick.State);

		// Again at once: refused while the cooldown (10 s) runs.
		int mana = hero.Mana;
		Assert.True(GameRun.Click("ability2Btn"));
		GameRun.Frames(Second);
		Assert.Equal(1, activations);
		Assert.True(hero.Mana >= mana, "no mana is taken");
		Assert.False(GameRun.Until(() => kick.State == AbilityState.Ready, 7 * Second), "still cooling down");
		Assert.True(GameRun.Until(() => kick.State == AbilityState.Ready, 4 * Second), "ready when the cooldown ends");

		// Without the mana it costs, refused.
		hero.DebitMana(hero.Mana);
		Assert.True(GameRun.Click("ability2Btn"));
		GameRun.Frames(Second);
		Assert.Equal(1, activations);
		Assert.False(kick.EnoughMana);
	}

	[Fact]
	public void ATalentPointLevelsAnAbilityIsSavedAndNoMoreArePastTheHeroLevel()
	{
		string data = null;
		Hero hero = Stage(() => data = StandInPlayer.PersistentDataPath);
		Assert.Equal(1, hero.Level);
		Assert.Equal(1, hero.UpgradeFreePoints);
		AbilityBase kick = Ability(hero, "LionRoundKick");
		Assert.Equal(0, kick.Level);

		Learn("ability2");

		Assert.Equal(1, kick.Level);
		Assert.Equal(0, hero.UpgradeFreePoints);
		Assert.StartsWith("True;", PlayersManager.Instance.GetHeroAbility(HeroType.Lion, "LionRoundKick"));

		// The hero's one point is spent: the next node's description offers no upgrade, and nothing more is learned.
		Assert.True(GameRun.Click("heroIcon"));
		Assert.True(GameRun.Click("talent_ability3"));
		Assert.Null(GameRun.Active("upgradeBtn"));
		Assert.True(GameRun.Click("talent_ability2_1"));
		Assert.Null(GameRun.Active("upgradeBtn"));
		Assert.Equal(0, Ability(hero, "LionSmashingBlades").Level);
		Assert.Equal(1, kick.LevelSum);

		// Saved: the next stage's hero has it.
		PlayersManager.SaveProfile();
		hero = Replay(data);
		Assert.Equal(1, Ability(hero, "LionRoundKick").Level);
		Assert.Equal(0, hero.UpgradeFreePoints);
	}

	/// <summary>
	/// The hawk's four-shot volley: when every enemy falls after the first shot, the shots left have no target and
	/// their bullets go back to the pool; none stays idle at the bow.
	/// </summary>
	[Fact]
	public void AVolleyLeftWithoutTargetsReturnsItsUnusedBullets()
	{
		GameRun.StartInMenu();
		GameRun.Frames(30);
		Assert.True(GameRun.Click("chooseHeroBtn"));
		GameRun.Frames(10);
		Assert.True(GameRun.Click("avatarHawk"));
		Assert.True(GameRun.Click("backBtn"));
		GameRun.Frames(30);
		GameRun.PlayFromMap("1_5");
		Hero hero = HeroManager.CurrentHero;
		Learn("ability2");
		AbilitiesManager.OnAbilityActivated += delegate
		{
			foreach (Enemy enemy in EnemyManager.Instance.EnemiesInGame.Where(e => !e.IsDeath).ToArray())
				enemy.KillSelf();
		};
		Assert.True(GameRun.Fight(() => hero.IsValidLastTarget, 60 * Second), "the hawk shoots at an enemy");

		AbilityBase volley = Ability(hero, "HawkQuadShot");
		Assert.True(GameRun.Click("ability2Btn"));
		Assert.True(GameRun.Until(() => volley.State == AbilityState.Recharge, 10 * Second), "the volley is shot");
		// The first shot's bullet flies to where its target fell and goes back after its end effect (5 s).
		GameRun.Frames(6 * Second);
		Assert.Null(GameRun.Active("bulletTemplate(Clone)"));
	}

	[Fact]
	public void ABottleUsedRestoresItsValueAndGoesOnCooldown()
	{
		Hero hero = Stage(() => PlayersManager.Instance.SetHeroThings(HeroType.Lion, "bottle_life_1;2"));
		Assert.Equal(2, hero.Things.Count(t => t.Id == "bottle_life_1"));
		Assert.True(GameRun.Until(() => EnemyManager.Instance.EnemiesInGame.Length > 0, 30 * Second));
		Enemy enemy = EnemyManager.Instance.EnemiesInGame[0];
		Assert.True(GameRun.Until(() =>
		{
			AttackManager.Instance.Hit(enemy, hero, DamageTypeEnum.Physics, 50f);
			return hero.Health < hero.MaxHealth / 2;
		}, 60), "the enemy's hits wound the hero");
		GameRun.Frames(1);
		int health = hero.Health;

		Assert.True(GameRun.Click("thing1Btn"));

		Assert.True(hero.Health >= health + (int)(hero.MaxHealth * 0.3f), "30% of the health comes back");
		Assert.Equal(1, hero.Things.Count(t => t.Id == "bottle_life_1"));
		Assert.NotNull(ThingsManager.Instance.GetLockedThing("bottle_life_1"));

		// The second bottle waits for the cooldown (30 s).
		AttackManager.Instance.Hit(enemy, hero, DamageTypeEnum.Physics, 50f);
		GameRun.Frames(1);
		Assert.True(GameRun.Click("thing1Btn"));
		Assert.Equal(1, hero.Things.Count(t => t.Id == "bottle_life_1"));
		Assert.True(GameRun.Until(() => ThingsManager.Instance.GetLockedThing("bottle_life_1") == null, 31 * Second));
		Assert.True(GameRun.Click("thing1Btn"));
		Assert.Equal(0, hero.Things.Count(t => t.Id == "bottle_life_1"));
	}

	[Fact]
	public void ABoostPickedForAGameOnTheStartPanelIsUsedUpAtTheHeroSpawn()
	{
		GameRun.Start();
		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "MenuScene" && MenuManager.DoesInstanceExist() && GameRun.Active("stagePoint_1_1") != null));
		PlayersManager.Instance.AddBoost("boost_rage", 2);
		Assert.True(GameRun.Until(() => UnityEngine.Object.FindObjectOfType<GlobalMapPanelControl>().IsShow && !UIMenuManager.Instance.GlobalMapIsMoving && !UIMenuManager.Instance.GlobalMapIsZooming));
		Assert.True(GameRun.Click("stagePoint_1_1"));
		Assert.True(GameRun.Until(() => GameRun.Active("battleBtn") != null));

		Assert.True(GameRun.Click("booster2Btn"));
		Assert.Equal(new[] { "boost_rage" }, BoostsManager.BoostsForGame);
		Assert.True(GameRun.Click("battleBtn"));

		Assert.True(GameRun.Until(() => StandInPlayer.SceneName == "Level_001" && HeroManager.CurrentHero != null));
		Assert.True(HeroManager.CurrentHero.IsBoostContains(typeof(RageBoost)));
		Assert.Equal(1, PlayersManager.Instance.HowManyBoostsIHave("boost_rage"));
	}
}
