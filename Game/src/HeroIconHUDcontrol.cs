/*
 * Keeps the HUD hero icon in sync with the spawned hero. Awake sets the selected hero's icon and
 * subscribes to hero spawns. Each spawn runs Init, which hooks the hero's health, mana,
 * experience, ability and level events and pushes the current values at once. Progress bars show
 * current divided by max. The upgrade bar pulses while free upgrade points remain.
 */
using System;
using UnityEngine;

public class HeroIconHUDcontrol : CachedMonoBehaviour
{
	public event Action OnClickIcon;

	[SerializeField]	private UIProgressBar	expPrg;
	[SerializeField]	private UIProgressBar	healthPrg;
	[SerializeField]	private UIProgressBar	manaPrg;
	[SerializeField]	private UISprite		heroIcon;
	[SerializeField]	private GameObject		upgradeBar;
	[SerializeField]	private UILabel			levelLbl;

	private void Awake()
	{
		heroIcon.spriteName = SingletonMonoBehaviour<AtlasesManager>.Instance.GetHeroIconNameBy(SelectHeroManager.SelectedHeroType);
		AtlasesManager.InitPixelPerfectSizeIcon(ref heroIcon, false);

		// This is unsubscribed in OnDestroy, so a destroyed icon does not keep receiving spawns.
		HeroManager.OnHeroSpawned += Init;
	}

	private void OnDestroy()
	{
		HeroManager.OnHeroSpawned -= Init;
	}

	private void Init(Hero hero)
	{
		// Each handler is removed before it is added, so running Init again for the same hero
		// leaves one handler per event, not two.
		hero.OnHealthChanged -= UpdateHealth;
		hero.OnHealthChanged += UpdateHealth;
		hero.OnManaChanged -= UpdateMana;
		hero.OnManaChanged += UpdateMana;
		hero.OnExperienceChanged -= UpdateExperience;
		hero.OnExperienceChanged += UpdateExperience;
		hero.OnAbilitiesChanged -= UpdateUpgradePoints;
		hero.OnAbilitiesChanged += UpdateUpgradePoints;
		hero.OnLevelChanged -= UpdateLevel;
		hero.OnLevelChanged += UpdateLevel;

		// Level is read once, so the experience bar and the level label use the same value, e.g.
		// 40 of ExperienceToNextLevel(3) gives a bar fill of 40 / that value.
		int level = hero.Level;

		UpdateUpgradePoints(hero);
		UpdateHealth(hero, hero.Health, hero.MaxHealth);
		UpdateMana(hero, hero.Mana, hero.MaxMana);
		UpdateExperience(hero, hero.Experience, hero.ExperienceToNextLevel(level));
		UpdateLevel(hero, level);
	}

	private void UpdateHealth(GamePerson person, int current, int max)
	{
		healthPrg.value = (float)current / (float)max;
	}

	private void UpdateMana(GamePerson person, int current, int max)
	{
		manaPrg.value = (float)current / (float)max;
	}

	private void UpdateExperience(Hero hero, int current, int toNextLevel)
	{
		expPrg.value = (float)current / (float)toNextLevel;
	}

	private void UpdateLevel(Hero hero, int value)
	{
		levelLbl.text = value.ToString();
		// A level change can grant upgrade points, so the pulsing bar is re-evaluated here as
		// well.
		UpdateUpgradePoints(hero);
	}

	private void SwithIcon(bool isActive = false)
	{
		if (isActive)
		{
			// PingPong makes the alpha swing between its current value and 1 until another tween
			// replaces it. The else branch fades it once to 0.
			TweenAlpha tweener = TweenAlpha.Begin(upgradeBar, 0.5f, 1);
			tweener.style = UITweener.Style.PingPong;
		}
		else
		{
			TweenAlpha tweener = TweenAlpha.Begin(upgradeBar, 0.5f, 0);
			tweener.style = UITweener.Style.Once;
		}
	}

	private void UpdateUpgradePoints(Hero hero)
	{
		SwithIcon(hero.UpgradeFreePoints > 0);
	}

	private void OnClick()
	{
		if (OnClickIcon != null)
		{
			OnClickIcon();
		}
	}
}
