/*
 * Multiplayer version of the HUD. Besides wave, kill and hero updates, it tracks both altars'
 * health on progress bars and cycles the map view. Init subscribes handlers to static manager
 * events and to the altar instance, and Relese removes those same event handlers, so the two lists
 * must stay matched. Showing the HUD resets the map to show both sides.
 */
using UnityEngine;

public class MultiplayerHUDPanelControl : HUDPanelControl
{
    [SerializeField]
    private UIProgressBar       myAltarHeroesHealthPrg;
    [SerializeField]
    private UIProgressBar       opponentAltarHeroesHealthPrg;
    [SerializeField]
    private AltarHero           altar;
    [SerializeField]
    private UIButton            switchMapBtn;

    [SerializeField]
    private UISprite            mapIconSprt;

    protected override void Init()
    {
        WavesManager.OnStartWave += UpdateWaveInfo;
        EnemyManager.OnEnemyKilled += UpdateEnemiesCounter;
        HeroManager.OnHeroSpawned += HeroSpawned;
        altar.OnHealthChanged += UpdateMyAltarHealth;

        MultiplayerModeManager.OnOpponentAltarHeroHealthChanged += UpdateOpponentAltarHealth;

        pauseBtn.onClick.Add(new EventDelegate(ClickPauseButton));
        heroIcon.OnClickIcon += ClickTalentTreeButton;
        switchMapBtn.onClick.Add(new EventDelegate(SwitchMap));
    }

    protected override void Start()
    {
        if (hideAtStart)
        {
            Hide();
        }

        // The chest counter is shown only when the player owns at least one chest.
        if (SingletonMonoBehaviour<PlayersManager>.Instance.HowManyChestsIHave() > 0)
        {
            chestCounter.Show(true);
        }
        else
        {
            chestCounter.Hide(true);
        }
    }

    public override void Show()
    {
        base.Show();

        SingletonMonoBehaviour<MapManager>.Instance.State = MapManager.MapState.Both;
    }

    protected override void Relese()
    {
        WavesManager.OnStartWave -= UpdateWaveInfo;
        EnemyManager.OnEnemyKilled -= UpdateEnemiesCounter;
        HeroManager.OnHeroSpawned -= HeroSpawned;
        altar.OnHealthChanged -= UpdateMyAltarHealth;

        MultiplayerModeManager.OnOpponentAltarHeroHealthChanged -= UpdateOpponentAltarHealth;
    }
    private void UpdateMyAltarHealth(GamePerson altar, int current, int max)
    {
        // The float cast avoids integer division: 30 of 120 gives 0.25 instead of 0.
        myAltarHeroesHealthPrg.value = (current / (float)max);
    }
    private void UpdateOpponentAltarHealth(PersonInfo person)
    {
        // Opponent health events can carry any person type; only the altar drives this bar, and
        // its Health value is used as given.
        if (person.type == PersonType.Altar)
        {
            opponentAltarHeroesHealthPrg.value = person.Health;
        }
    }

    private void SwitchMap()
    {
        // Each click advances My to Opponent, Opponent to Both, and Both to My, and sets the icon
        // to match; any other state restarts at My.
        switch (SingletonMonoBehaviour<MapManager>.Instance.State)
        {
            case MapManager.MapState.My:

                SingletonMonoBehaviour<MapManager>.Instance.State = MapManager.MapState.Opponent;
                mapIconSprt.spriteName = "map_ico_03";
                break;

            case MapManager.MapState.Opponent:

                SingletonMonoBehaviour<MapManager>.Instance.State = MapManager.MapState.Both;
                mapIconSprt.spriteName = "map_ico_02";
                break;

            case MapManager.MapState.Both:

                SingletonMonoBehaviour<MapManager>.Instance.State = MapManager.MapState.My;
                mapIconSprt.spriteName = "map_ico_01";
                break;

            default:

                SingletonMonoBehaviour<MapManager>.Instance.State = MapManager.MapState.My;
                mapIconSprt.spriteName = "map_ico_01";
                break;
        }
    }
}
