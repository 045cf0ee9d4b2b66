/*
 * Pause screen for an adventure stage: each Show refreshes the volume icons, the stage labels and
 * three star quest rows before fading in. Its buttons resume, restart or give up through
 * GameManager, and the volume button switches global volume between 0 and 1. Hide resets temporary
 * volumes through AudioManager before fading out.
 */
#pragma warning disable 649
using System;
using UnityEngine;

public class PausePanelControl : PanelControl
{
    /// <summary>
    /// One star quest row on the pause screen, with a title and two color toggles.
    /// </summary>
    [System.Serializable]
    public class StarControl
    {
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
            // A done quest shows its description wrapped in doneFormat and turns the label toggle
            // on and the icon toggle off; an open quest shows the plain description with the icon
            // toggle on and the label toggle off.
            title.text = isGetted ? string.Format(doneFormat, description) : description;
            icon.IsToggle = !isGetted;
            label.IsToggle = isGetted;
        }
    }
    [SerializeField]
    private UILabel stageLbl;
    [SerializeField]
    private UILabel episodName;
    [SerializeField]
    private StarControl[] star;
    [SerializeField]
    private UILabel tipsLbl;
    [SerializeField]
    private UIButton volumeBtn;
    [SerializeField]
    private GameObject volumeOnSprt;
    [SerializeField]
    private GameObject volumeOffSprt;
    [SerializeField]
    private UIButton returnBtn;
    [SerializeField]
    private UIButton restartBtn;
    [SerializeField]
    private UIButton giveUpBtn;
    protected override void Init()
    {
        returnBtn.onClick.Add(new EventDelegate(ReturnGame));
        restartBtn.onClick.Add(new EventDelegate(RestartGame));
        giveUpBtn.onClick.Add(new EventDelegate(GiveUpGame));
        volumeBtn.onClick.Add(new EventDelegate(ChangeSoundState));
    }
    private void ReturnGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        GameManager.Instance.Resume();
    }
    private void RestartGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        GameManager.Instance.Restart();
    }
    private void GiveUpGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        GameManager.Instance.GiveUp();
    }
    private void UpdateVolumeIcons()
    {
        // Sound counts as on only above 0.05, so a volume of 0.03 shows the off icon.
        if (AudioManager.GetVolume(SoundCategories.Global) > 0.05f)
        {
            volumeOnSprt.SetActive(true);
            volumeOffSprt.SetActive(false);
        }
        else
        {
            volumeOnSprt.SetActive(false);
            volumeOffSprt.SetActive(true);
        }
    }
    private void ChangeSoundState()
    {
        // Toggles using the same threshold: above 0.05 goes to 0, anything else goes to full
        // volume, so 0.03 becomes 1.
        if (AudioManager.GetVolume(SoundCategories.Global) > 0.05f)
        {
            AudioManager.SetGlobalVolume(SoundCategories.Global, 0);
        }
        else
        {
            AudioManager.SetGlobalVolume(SoundCategories.Global, 1f);
        }
        UpdateVolumeIcons();
    }
    private void UpdateEpisodInfoLabels()
    {
        // With no selected stage, the labels keep their previous text.
        if (AdventureModeManager.SelectedStage != null)
        {
            episodName.text = AdventureModeManager.SelectedStage.StageTitle;
            stageLbl.text = AdventureModeManager.SelectedStage.Episode.ToString();
        }
    }
    private void UpdateStars()
    {
        // No null checks here: a current episode, its info and its star quest must all exist
        // before the pause panel is shown.
        var episod = AdventureModeManager.Instance.CurrentEpisodeSettings;
        var episodInfo = AdventureModeManager.Instance.CurrentEpisodeInfo;
        var quest = StarQuestsManager.Instance.GetByQuestBy(episod.StarQuestId);
        var doneStars = episodInfo.StarsCount;
        // Exactly three rows: star, the quest descriptions and episodInfo.Stars each need at least
        // three entries, or indexing throws; row i gets showStar true when i is below the
        // episode's star count.
        for (int i = 0; i < 3; i++)
        {
            star[i].Init(quest.Description[i], episodInfo.Stars[i], i < doneStars);
        }
    }
    public override void Show()
    {
        // The content is refreshed before base.Show starts the fade-in, so the panel never appears
        // with stale labels.
        UpdateVolumeIcons();
        UpdateEpisodInfoLabels();
        UpdateStars();
        base.Show();
    }
    public override void Hide()
    {
        AudioManager.ResetAllTmpVolume();
        base.Hide();
    }
}
