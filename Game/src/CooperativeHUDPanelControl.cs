/*
 * Drives the cooperative-mode HUD: Init subscribes to enemy-kill, hero-spawn and both altar-health
 * events, and binds the pause, talent-tree and map buttons. Relese undoes the four event
 * subscriptions. Health changes for the player's own altar and the opponent's altar are pushed
 * into two progress bars. The map button cycles MapManager's view state and swaps the icon to
 * match, while every Show resets the view to Both.
 */
using UnityEngine;

public class CooperativeHUDPanelControl : HUDPanelControl
{
    [SerializeField] private UIProgressBar myAltarHeroesHealthPrg;
    [SerializeField] private UIProgressBar opponentAltarHeroesHealthPrg;
    [SerializeField] private AltarHero altar;
    [SerializeField] private UIButton switchMapBtn;
    [SerializeField] private UISprite mapIconSprt;

    /// <summary>
    /// Relese detaches exactly these four event handlers, so any handler added here to a shared
    /// event needs a matching removal there.
    /// </summary>
    protected override void Init()
    {
        EnemyManager.OnEnemyKilled += UpdateEnemiesCounter;
        HeroManager.OnHeroSpawned += HeroSpawned;
        altar.OnHealthChanged += UpdateMyAltarHealth;
        CooperativeModeManager.OnOpponentAltarHeroHealthChanged += UpdateOpponentAltarHealth;

        pauseBtn.onClick.Add(new EventDelegate(ClickPauseButton));

        heroIcon.OnClickIcon += ClickTalentTreeButton;

        switchMapBtn.onClick.Add(new EventDelegate(SwitchMap));
    }

    /// <summary>
    /// Replaces the base Start. The panel hides itself when hideAtStart is set, and the chest
    /// counter is shown only when the player owns at least one chest; with 0 chests it is hidden.
    /// </summary>
    protected override void Start()
    {
        if(hideAtStart) Hide();

        if(PlayersManager.Instance.HowManyChestsIHave() > 0)
            chestCounter.Show(true);
        else
            chestCounter.Hide(true);
    }

    public override void Show()
    {
        base.Show();
        // Each time the panel appears the map returns to Both, so the next SwitchMap click moves
        // the view to My.
        MapManager.Instance.State = MapManager.MapState.Both;
    }

    protected override void Relese()
    {
        EnemyManager.OnEnemyKilled -= UpdateEnemiesCounter;
        HeroManager.OnHeroSpawned -= HeroSpawned;
        altar.OnHealthChanged -= UpdateMyAltarHealth;
        CooperativeModeManager.OnOpponentAltarHeroHealthChanged -= UpdateOpponentAltarHealth;
    }

    /// <summary>
    /// The float cast makes this a fractional division: 30 of 120 gives 0.25, where integer
    /// division would give 0.
    /// </summary>
    private void UpdateMyAltarHealth(GamePerson altar, int current, int max)
    {
        myAltarHeroesHealthPrg.value = (float)current / max;
    }

    private void UpdateOpponentAltarHealth(PersonInfo person)
    {
        // Updates for any person type other than Altar are ignored, and the health value goes into
        // the bar without scaling.
        if(person.type == PersonType.Altar)
            opponentAltarHeroesHealthPrg.value = person.Health;
    }

    /// <summary>
    /// Empty override, so the wave-info update does nothing on this panel.
    /// </summary>
    protected override void UpdateCurrentWaveInfo()
    {
    }

    /// <summary>
    /// Cycles the view from My to Opponent to Both and back to My, setting the icon for each. Any
    /// other state falls back to My.
    /// </summary>
    private void SwitchMap()
    {
        switch(MapManager.Instance.State)
        {
            case MapManager.MapState.My:
                MapManager.Instance.State = MapManager.MapState.Opponent;
                mapIconSprt.spriteName = "map_ico_03";
                break;
            case MapManager.MapState.Opponent:
                MapManager.Instance.State = MapManager.MapState.Both;
                mapIconSprt.spriteName = "map_ico_02";
                break;
            case MapManager.MapState.Both:
                MapManager.Instance.State = MapManager.MapState.My;
                mapIconSprt.spriteName = "map_ico_01";
                break;
            default:
                MapManager.Instance.State = MapManager.MapState.My;
                mapIconSprt.spriteName = "map_ico_01";
                break;
        }
    }
}
