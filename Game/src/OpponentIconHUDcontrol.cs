/*
 * Mirrors the opponent's hero on the HUD: icon, level, experience, health and mana. Handlers for
 * MultiplayerModeManager's static events are attached in Start and removed in OnDestroy. When the
 * opponent hero is created on the map, the icons and starting values come from
 * RequestManager.MultiplayerSettings. Later events update the bars with values taken straight from
 * PersonInfo.
 */
using UnityEngine;

public class OpponentIconHUDcontrol : CachedMonoBehaviour
{
    [SerializeField]
    private UIProgressBar       expPrg;
    [SerializeField]
    private UIProgressBar       healthPrg;
    [SerializeField]
    private UIProgressBar       manaPrg;

    [SerializeField]
    private UISprite            heroIconNormal;
    [SerializeField]
    private UISprite            heroIconDeath;

    [SerializeField]
    private UILabel             levelLbl;

    private void Start()
    {
        MultiplayerModeManager.OnOpponentPersonCreatedOnMap += CreateHero;
        MultiplayerModeManager.OnOpponentPersonDestroyedOnMap += SwitchHeroIconDeath;

        MultiplayerModeManager.OnOpponentHeroHealthChanged += UpdateHeroHealth;
        MultiplayerModeManager.OnOpponentHeroManaChanged += UpdateHeroMana;
        MultiplayerModeManager.OnOpponentHeroLevelChanged += UpdateHeroLevel;
        MultiplayerModeManager.OnOpponentHeroExperienceChanged += UpdateHeroExperience;
    }

    private void CreateHero(PersonInfo person)
    {
        // Create and destroy events arrive for every opponent person, so non-hero ones are
        // ignored.
        if (person.type != PersonType.Hero)
            return;

        // Both sprites use the same icon; only their alpha tells the live and dead states apart.
        heroIconNormal.spriteName = SingletonMonoBehaviour<AtlasesManager>.Instance.GetHeroIconNameBy(RequestManager.MultiplayerSettings.OpponentHeroType) + "_HUD";
        heroIconDeath.spriteName = SingletonMonoBehaviour<AtlasesManager>.Instance.GetHeroIconNameBy(RequestManager.MultiplayerSettings.OpponentHeroType) + "_HUD";

        InitStartParams();
        levelLbl.text = RequestManager.MultiplayerSettings.OpponentHeroLevel.ToString();

        // Crossfades to the live icon over 0.1 s; SwitchHeroIconDeath runs the reverse.
        TweenAlpha.Begin(heroIconDeath.gameObject, 0.1F, 0);
        TweenAlpha.Begin(heroIconNormal.gameObject, 0.1F, 1);
    }
    private void SwitchHeroIconDeath(PersonInfo person)
    {
        if (person.type != PersonType.Hero)
            return;

        TweenAlpha.Begin(heroIconDeath.gameObject, 0.1F, 1);
        TweenAlpha.Begin(heroIconNormal.gameObject, 0.1F, 0);
    }

    private void InitStartParams()
    {
        // Float division gives the fill fraction, so 150 of 600 experience fills 0.25 of the bar.
        expPrg.value = RequestManager.MultiplayerSettings.OpponentHeroExperience / (float)RequestManager.MultiplayerSettings.OpponentHeroNeedExperience;
        levelLbl.text = RequestManager.MultiplayerSettings.OpponentHeroLevel.ToString();
    }
    private void UpdateHeroHealth(PersonInfo person)
    {
        // Unlike the starting experience, these values are assigned as given, with no division.
        healthPrg.value = person.Health;
    }
    private void UpdateHeroMana(PersonInfo person)
    {
        manaPrg.value = person.Mana;
    }
    private void UpdateHeroLevel(PersonInfo person)
    {
        levelLbl.text = person.level.ToString();
    }
    private void UpdateHeroExperience(PersonInfo person)
    {
        expPrg.value = person.Experience;
    }

    private void OnDestroy()
    {
        MultiplayerModeManager.OnOpponentPersonCreatedOnMap -= CreateHero;
        MultiplayerModeManager.OnOpponentPersonDestroyedOnMap -= SwitchHeroIconDeath;

        MultiplayerModeManager.OnOpponentHeroHealthChanged -= UpdateHeroHealth;
        MultiplayerModeManager.OnOpponentHeroManaChanged -= UpdateHeroMana;
        MultiplayerModeManager.OnOpponentHeroLevelChanged -= UpdateHeroLevel;
        MultiplayerModeManager.OnOpponentHeroExperienceChanged -= UpdateHeroExperience;
    }
}
