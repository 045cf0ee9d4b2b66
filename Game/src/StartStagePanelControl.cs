/*
 * Fills and runs the pre-battle panel. Init wires the battle and back buttons. Show binds each
 * BoosterControl to the boost at the same index and fills three star rows from the current
 * episode's info and star-quest descriptions. It also sets the stage title and a map sprite chosen
 * by level, enlarged on mobile screens. Relese removes every booster's pending shop subscription.
 */
using UnityEngine;
using System;

public class StartStagePanelControl : PanelControl
{
    [SerializeField]
    private BoosterControl[] boosters;

    [SerializeField]
    private StarControl[] star;

    [SerializeField]
    private UIButton battleBtn;

    [SerializeField]
    private UIEventListener backBtn;

    [SerializeField]
    private UILabel stageTitleLbl;

    [SerializeField]
    private UISprite mapSprt;

    protected override void Init()
    {
        battleBtn.onClick.Add(new EventDelegate(StartGame));

        backBtn.onClick = delegate
        {
            Back();
        };
    }

    private void StartGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Start);
        MenuManager.Instance.StartAdventureGame();
    }

    private void Back()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);

        MenuManager.Instance.OnShowPrevious();
    }

    public override void Show()
    {
        var boosts = BoostsManager.Instance.Boosts;
        // Boosts are matched by index, so the boost list needs at least as many entries as there
        // are booster controls.
        for (int i = 0; i < boosters.Length; i++)
        {
            boosters[i].Init(boosts[i]);
        }

        var setting = AdventureModeManager.Instance.CurrentEpisodeSettings;
        var info = AdventureModeManager.Instance.CurrentEpisodeInfo;

        var starSettings = StarQuestsManager.Instance.GetByQuestBy(setting.StarQuestId);

        var starCount = info.StarsCount;
        // Exactly three rows, so star, the quest descriptions and info.Stars each need at least
        // three entries.
        for (int i = 0; i < 3; i++)
        {
            // The icon toggle follows the real flag, but titleIcon follows the count. With Stars
            // {false,true,true}, rows 0 and 1 show titleIcon while rows 1 and 2 are shown as done.
            star[i].Init(starSettings.Description[i], info.Stars[i], i < starCount);
        }

        stageTitleLbl.text = setting.StageTitle;
        mapSprt.spriteName = GetMapIconName(setting.Level);
        // Resetting to native size before scaling keeps repeated Shows from compounding the
        // enlargement.
        mapSprt.MakePixelPerfect();

        if (UIManager.ScreenOfMobile)
        {
            // Truncated by the int cast: a 256-pixel width becomes 292 (256 × 1.143 = 292.6).
            mapSprt.width = (int)(mapSprt.width * 1.143f);
            mapSprt.height = (int)(mapSprt.height * 1.143f);
        }

        base.Show();
    }

    protected override void Relese()
    {
        for (int i = 0; i < boosters.Length; i++)
        {
            boosters[i].Relese();
        }
    }

    private string GetMapIconName(Scenes level)
    {
        // Summer and winter variants share one icon; any unlisted level falls back to Level1_Map.
        switch (level)
        {
            case Scenes.AdventureLevel1_summer:
            case Scenes.AdventureLevel1_winter:
                return "Level1_Map";
            case Scenes.AdventureLevel3_summer:
            case Scenes.AdventureLevel3_winter:
                return "Level3_Map";
            case Scenes.AdventureLevel4_summer:
            case Scenes.AdventureLevel4_winter:
                return "Level4_Map";
            case Scenes.AdventureLevel6_summer:
            case Scenes.AdventureLevel6_winter:
                return "Level6_Map";
            case Scenes.AdventureLevel7_summer:
            case Scenes.AdventureLevel7_winter:
                return "Level7_Map";
            case Scenes.AdventureLevel8_summer:
            case Scenes.AdventureLevel8_winter:
                return "Level8_Map";
            case Scenes.AdventureLevel9_summer:
            case Scenes.AdventureLevel9_winter:
                return "Level9_Map";
            case Scenes.AdventureLevel10_summer:
            case Scenes.AdventureLevel10_winter:
                return "Level10_Map";
            case Scenes.AdventureLevel11_summer:
            case Scenes.AdventureLevel11_winter:
                return "Level11_Map";
            default:
                return "Level1_Map";
        }
    }

    [Serializable]
    public class StarControl
    {
        [SerializeField]
        private GameObject titleIcon;

        [SerializeField]
        private ColorToggle icon;

        [SerializeField]
        private ColorToggle label;

        [SerializeField]
        private UILabel title;

        [SerializeField]
        private string doneFormat;

        public void Init(string description, bool isGetted, bool showStar)
        {
            // A done quest's description is inserted into doneFormat; an undone one is shown as
            // is.
            title.text = isGetted ? string.Format(doneFormat, description) : description;

            // Icon and label are toggled in opposite directions for the same flag.
            icon.IsToggle = !isGetted;
            label.IsToggle = isGetted;

            titleIcon.SetActive(showStar);
        }
    }
}
