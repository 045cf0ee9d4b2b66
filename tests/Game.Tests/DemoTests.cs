/*
 * Tests the demonstration scene and the menu's cheats panel.
 * `EachDemonstrationButtonPlaysItsPersonsAction` steps through every person in `DemoScene.Persons`
 * with the next button. For each one it presses attack and the three ability buttons, then walk
 * and idle, and checks the animation, sound, `Shows` effect and particles that should follow. The
 * cheat and FPS tests boot to the menu and open the panel through `OpenCheats`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Host;
using Xunit;

public class DemoTests
{
	/// <summary>
	/// Boots as a new start of the program and waits in the menu.
	/// </summary>
	static void BootToMenu()
	{
		GameRun.StartInMenu();
		GameRun.Frames(5);
	}

	static CheatsPanelControl OpenCheats()
	{
		// The cheat buttons must be absent before the panel opens, so they are shown only by it.
		Assert.Null(GameRun.Active("Add10000Gold"));
		Assert.True(GameRun.Click("cheatsBtn"));
		CheatsPanelControl panel = null;
		// The lambda also stores the panel, so the method can return the one that was seen
		// showing.
		Assert.True(GameRun.Until(() => GameRun.Active("CheatsPanelControl") != null && (panel = GameRun.Active("CheatsPanelControl").GetComponent<CheatsPanelControl>()).IsShow));
		Assert.NotNull(GameRun.Active("Add10000Gold"));
		return panel;
	}

	/// <summary>
	/// `Transform.Find` returns null for a missing child, which makes this throw instead of
	/// returning false.
	/// </summary>
	static bool Playing(GameObject person, string particles)
	{
		return person.transform.Find(particles).GetComponent<ParticleSystem>().isPlaying;
	}

	/// <summary>
	/// What a person's ability or attack shows beside its animation and sound: the heroes' particles for each
	/// ability, the shots and meteor rain, the bosses' super attacks.
	/// </summary>
	static readonly Dictionary<string, Func<GameObject, bool>> Shows = new Dictionary<string, Func<GameObject, bool>>
	{
		{ "Hawk 1", p => GameRun.Active("HawkExplosiveBullet(Clone)") != null },
		{ "Hawk 2", p => GameRun.Active("HawkBullet(Clone)") != null },
		{ "Salamander 1", p => GameRun.Active("SalamanderFireBall(Clone)") != null },
		{ "Salamander 3", p => GameRun.Active("MeteorRain(Clone)") != null },
		{ "Demon 1", p => Playing(p, "superAttackEffect") },
		{ "Mamont 1", p => Playing(p, "superAttackEffect") && p.transform.Find("superAttackEffect").position == DemoScene.TargetPlace + Vector3.up * 7f },
		{ "Poseidon 1", p => Playing(p, "superAttackEffect") && p.transform.Find("superAttackEffect").position == DemoScene.TargetPlace },
		{ "Skat 0", p => GameRun.Active("SkatShot(Clone)") != null },
		{ "Skat 1", p => GameRun.Active("SkatSuperShot(Clone)") != null }
	};

	[Fact]
	public void EachDemonstrationButtonPlaysItsPersonsAction()
	{
		GameRun.Start(DemoScene.Name);
		GameRun.Frames(2);
		Assert.Equal(Scenes.Demostration, LoadingLevelManager.CurrentScene);
		// The first person shown is the list's second; the camera eases to its place.
		Assert.Equal(DemoScene.Persons[1], DemonstrationManager.Instance.CurrentPerson.name);
		Assert.True(GameRun.Until(() => (DemonstrationCameraControl.Instance.transform.position - DemoScene.CameraPlace).sqrMagnitude < 0.5f, 60));

		// Slot 0 stays empty because `n` 0 uses `attackBtn` and has no particle check.
		string[] abilities = { null, "firstAbilityBtn", "secondAbilityBtn", "thirdAbilityBtn" };
		string[] particles = { null, "firstAbility", "secondAbility", "thirdAbility" };
		var shown = new List<string>();
		for (int i = 0; i < DemoScene.Persons.Length; i++)
		{
			if (i > 0)
				Assert.True(GameRun.Click("nextPersonBtn"));
			GameObject person = DemonstrationManager.Instance.CurrentPerson.gameObject;
			string name = person.name;
			shown.Add(name);
			DemoAnimation animation = person.GetComponent<DemoAnimation>();
			bool hero = Enum.IsDefined(typeof(HeroType), name);
			Assert.Equal(DemoScene.PivotPlace, person.transform.position);
			// Exactly one person in the list may be active at a time.
			Assert.Single(DemoScene.Persons, n => GameRun.Active(n) != null);

			for (int n = 0; n <= 3; n++)
			{
				Func<GameObject, bool> shows;
				// A key with no entry, such as "Demon 2", leaves `shows` null, and the effect
				// check then starts as passed.
				Shows.TryGetValue(name + " " + n, out shows);
				string sound = DemoScene.Sound(name, n == 0 ? "Attack" : "Ability" + n);
				Assert.True(GameRun.Click(n == 0 ? "attackBtn" : abilities[n]));
				// Both the component's state and layer 0's animator state must match, for example
				// "Base Layer.Ability_2" when `n` is 2.
				Assert.True(GameRun.Until(() => animation.CurrentState == (n == 0 ? State.Attack : State.Ability)
					&& Animator(person).GetCurrentAnimatorStateInfo(0).nameHash == UnityEngine.Animator.StringToHash(n == 0 ? "Base Layer.Attack" : "Base Layer.Ability_" + n), 30), name + " " + n);
				// A sound is required for every hero action and for every attack. Ability
				// particles are required only from heroes.
				bool heard = false, seen = shows == null, particle = !hero || n == 0;
				Assert.True(GameRun.Until(() =>
				{
					// The flags only ever turn true, so a sound or effect seen in any frame of the
					// 40 still counts, even if it has ended by the time the others appear.
					heard |= !hero && n > 0 || AudioController.IsPlaying(sound);
					seen |= shows != null && shows(person);
					particle |= hero && n > 0 && Playing(person, particles[n]);
					return heard && seen && particle;
				}, 40), string.Format("{0} {1}: sound {2}, shown {3}, particles {4}", name, n, heard, seen, particle));
				// Waiting for idle lets the next button start its action from rest.
				Assert.True(GameRun.Until(() => animation.CurrentState == State.Idle, 60));
			}

			Assert.True(GameRun.Click("walkBtn"));
			Assert.True(GameRun.Until(() => animation.CurrentState == State.Walk && AudioController.IsPlaying(DemoScene.Sound(name, "Step")), 40), name + " walks");
			Assert.True(GameRun.Click("idleBtn"));
			// Hero idle sounds carry a "1" suffix; other persons' sounds do not.
			string idle = DemoScene.Sound(name, "Idle") + (hero ? "1" : string.Empty);
			Assert.True(GameRun.Until(() => animation.CurrentState == State.Idle && AudioController.IsPlaying(idle), 40), name + " stands");
		}
		// The tour starts at the second person and wraps around: for persons A, B, C it shows B,
		// C, A.
		Assert.Equal(DemoScene.Persons.Skip(1).Concat(DemoScene.Persons.Take(1)), shown);
	}

	static Animator Animator(GameObject person)
	{
		return person.GetComponent<Animator>();
	}

	[Fact]
	public void CheatCreditShowsInTheProfileAndAProfileResetClearsIt()
	{
		BootToMenu();
		PlayersManager player = PlayersManager.Instance;
		int gold = player.Gold;
		int lion = player.GetHeroLevel(HeroType.Lion);
		List<string> stages = AdventureModeManager.Instance.StageIds;
		OpenCheats();

		Assert.True(GameRun.Click("Add10000Gold"));
		Assert.True(GameRun.Click("LionLevelUp"));
		Assert.True(GameRun.Click("UnlockSecondTutorial"));
		Assert.Equal(gold + 10000, player.Gold);
		// The storage is a non-public static property, read by reflection to see the raw gold log.
		var storage = (IStorageData)typeof(PlayersManager).GetProperty("CurrentPlayer", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		// The log's last entry holds the old gold, the amount credited and the reason.
		Assert.EndsWith("," + gold + ",10000,use Add10000Gold cheat", storage.GetString("goldReasons", string.Empty));
		Assert.Equal(lion + 1, player.GetHeroLevel(HeroType.Lion));
		Assert.Equal(new[] { true, true, false }, player.GetAdventureStars(stages[0]));
		// A null star array counts as no stars.
		Assert.DoesNotContain(true, player.GetAdventureStars(stages[1]) ?? new bool[0]);

		Assert.True(GameRun.Click("ResetProfile"));
		// After the reset the profile is back at 100 gold, an empty log and a level 1 Lion.
		Assert.Equal(100, player.Gold);
		Assert.Equal(string.Empty, storage.GetString("goldReasons", string.Empty));
		Assert.Equal(1, player.GetHeroLevel(HeroType.Lion));
		Assert.DoesNotContain(true, player.GetAdventureStars(stages[0]) ?? new bool[0]);
	}

	[Fact]
	public void FpsButtonShowsTheCounterWithTheMemoryWarnings()
	{
		BootToMenu();
		Assert.Null(GameRun.Active("FPSdisplay"));
		OpenCheats();
		UILabel title = GameRun.Active("fpsButtonTile").GetComponent<UILabel>();
		Assert.Equal("show FPS counter", title.text);

		Assert.True(GameRun.Click("ShowFPSTrigger"));
		Assert.Equal("hide FPS counter", title.text);
		GameObject display = GameRun.Active("FPSdisplay");
		Assert.NotNull(display);
		// The system's low-memory message reaches the manager by its object's name.
		GameObject.Find("MemoryManager").SendMessage("MemoryWarning", "Low memory");
		GameRun.Frames(2);
		// The label reads like "16.7 ms (60 fps)".
		Assert.Matches(@"^\d+\.\d ms \(\d+ fps\)$", display.transform.Find("fpsLbl").GetComponent<UILabel>().text);
		Assert.StartsWith("Low memory ", display.transform.Find("logsLbl").GetComponent<UILabel>().text);

		// A second tap removes the display and restores the title.
		Assert.True(GameRun.Click("ShowFPSTrigger"));
		Assert.Null(GameRun.Active("FPSdisplay"));
		Assert.Equal("show FPS counter", title.text);
	}
}
