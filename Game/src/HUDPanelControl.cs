/*
 * Runs the in-game HUD: it shows and hides the map along with the panel, and tracks wave progress,
 * hero effects and the chest counter. Init subscribes to wave, enemy, hero and session-time events
 * and wires the pause and hero-icon clicks to events. Relese removes the static and session-time
 * subscriptions again. Subclasses can override any of the protected virtual handlers.
 */
using System;
using UnityEngine;

public class HUDPanelControl : PanelControl
{
    [SerializeField]
    protected HeroIconHUDcontrol heroIcon;
    [SerializeField]
    protected HUDCounter chestCounter;
    [SerializeField]
    protected UIButton pauseBtn;
    [SerializeField]
    protected CustomLevelProgressBar levelProgress;
    [SerializeField]
    protected DisplayedEffectsPanelControl effectsPanel;

    public event Action OnPauseClick;
    public event Action OnTalentTreeClick;

    #region Static Behaviour

    /// <summary>
    /// This static flag is shared across all HUD instances; no code in this class reads it.
    /// </summary>
    public static bool LockShowShopButton { get; set; }

    #endregion

    public override void Show()
    {
        SingletonMonoBehaviour<MapManager>.Instance.ShowMap();
        base.Show();
    }

    public override void Hide()
    {
        SingletonMonoBehaviour<MapManager>.Instance.HideMap();
        base.Hide();
    }

    protected override void Init()
    {
        WavesManager.OnStartWave += UpdateWaveInfo;
        EnemyManager.OnEnemyKilled += UpdateEnemiesCounter;
        HeroManager.OnHeroSpawned += HeroSpawned;
        SingletonMonoBehaviour<StatisticManager>.Instance.OnUpdateGameSessionTime += UpdateGameSessionTime;

        pauseBtn.onClick.Add(new EventDelegate(ClickPauseButton));
        heroIcon.OnClickIcon += ClickTalentTreeButton;
    }

    protected override void Start()
    {
        base.Start();
        levelProgress.Init(1);

        if (chestCounter != null)
        {
            // The chest counter snaps to visible or hidden at start, depending on whether the
            // player owns any chests.
            if (SingletonMonoBehaviour<PlayersManager>.Instance.HowManyChestsIHave() > 0)
            {
                chestCounter.Show(true);
            }
            else
            {
                chestCounter.Hide(true);
            }
        }
    }

    protected override void Relese()
    {
        WavesManager.OnStartWave -= UpdateWaveInfo;
        EnemyManager.OnEnemyKilled -= UpdateEnemiesCounter;
        HeroManager.OnHeroSpawned -= HeroSpawned;
        // The StatisticManager singleton may already be gone during teardown, so the check avoids
        // calling into a missing instance.
        if (SingletonMonoBehaviour<StatisticManager>.Instance != null)
            SingletonMonoBehaviour<StatisticManager>.Instance.OnUpdateGameSessionTime -= UpdateGameSessionTime;
    }

    protected virtual void HeroSpawned(Hero hero)
    {
        // The panel is filled immediately, then kept in sync whenever the hero's displayed effects
        // change.
        UpdateEffects(hero);
        hero.OnUpdateDisplayedEffects += UpdateEffects;
    }

    protected virtual void UpdateGameSessionTime(int seconds)
    {

    }

    protected virtual void UpdateEnemiesCounter(GamePerson enemy)
    {
        UpdateCurrentWaveInfo();
    }

    protected virtual void UpdateWaveInfo(Wave wave)
    {
        UpdateCurrentWaveInfo();
    }

    protected virtual void UpdateCurrentWaveInfo()
    {
        // Progress is the share of the wave's enemies that are already gone. For example, with 20
        // in total, 5 unused, 4 in game and 1 neutral, the value is 1 - (5 + 4 - 1) / 20 = 0.6.
        // Active neutrals are subtracted from the remaining count.
        levelProgress.UpdateValue(0, 1.0f - (SingletonMonoBehaviour<WavesManager>.Instance.UnusedEnemiesCount +
                                      SingletonMonoBehaviour<EnemyManager>.Instance.EnemiesInGame.Length -
                                      SingletonMonoBehaviour<NeutralsManager>.Instance.CountActiveNeutrals) /
                                      (float)SingletonMonoBehaviour<WavesManager>.Instance.EnemiesCount);
    }

    protected virtual void ClickPauseButton()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);

        if (OnPauseClick != null)
            OnPauseClick();
    }

    protected virtual void ClickTalentTreeButton()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);

        if (OnTalentTreeClick != null)
            OnTalentTreeClick();
    }

    protected virtual void UpdateEffects(Hero hero)
    {
        // A copy of the effects list is passed as an array, so the panel does not hold the hero's
        // live list.
        effectsPanel.UpdatePanel(hero.DisplayedEffects.ToArray());
    }
}
