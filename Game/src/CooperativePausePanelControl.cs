/*
 * Pause menu for cooperative mode. Init binds the resume, give-up and mute buttons. The mute
 * button toggles global volume between 0 and 1 and redraws the on/off icons. Show syncs the icons
 * before the panel appears, and Hide calls AudioManager.ResetAllTmpVolume before the base hide.
 */
using UnityEngine;

public class CooperativePausePanelControl : PanelControl
{
    [SerializeField] private UILabel stageLbl;
    [SerializeField] private UILabel tipsLbl;
    [SerializeField] private UIButton volumeBtn;
    [SerializeField] private GameObject volumeOnSprt;
    [SerializeField] private GameObject volumeOffSprt;
    [SerializeField] private UIButton returnBtn;
    [SerializeField] private UIButton giveUpBtn;

    protected override void Init()
    {
        returnBtn.onClick.Add(new EventDelegate(ReturnGame));
        giveUpBtn.onClick.Add(new EventDelegate(GiveUpGame));

        volumeBtn.onClick.Add(new EventDelegate(ChangeSoundState));
    }

    private void ReturnGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        GameManager.Instance.Resume();
    }

    private void GiveUpGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        GameManager.Instance.GiveUp();
    }

    private void UpdateVolumeIcons()
    {
        // A volume above 0.05 counts as on, so a level of 0.03 shows the muted icon.
        if(AudioManager.GetVolume(SoundCategories.Global) > 0.05f)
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
        // This uses the same 0.05 threshold as the icons. An audible level goes to 0, and anything
        // at or below 0.05 goes to 1, so a level such as 0.5 becomes 1 after two clicks.
        if(AudioManager.GetVolume(SoundCategories.Global) > 0.05f)
        {
            AudioManager.SetGlobalVolume(SoundCategories.Global, 0f);
        }
        else
        {
            AudioManager.SetGlobalVolume(SoundCategories.Global, 1f);
        }

        UpdateVolumeIcons();
    }

    public override void Show()
    {
        // The icons are set before base.Show so the panel does not appear with an outdated icon.
        UpdateVolumeIcons();
        base.Show();
    }
    public override void Hide()
    {
        AudioManager.ResetAllTmpVolume();
        base.Hide();
    }
}
