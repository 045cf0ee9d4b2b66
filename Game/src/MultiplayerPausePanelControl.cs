/*
 * Pause menu for multiplayer that resumes or gives up the game through GameManager and toggles
 * global sound. The volume icons are refreshed each time the panel is shown and after every
 * toggle. Hiding the panel resets temporary volumes through AudioManager.
 */
using UnityEngine;

public class MultiplayerPausePanelControl : PanelControl
{
    [SerializeField]
    private UILabel     stageLbl;
    [SerializeField]
    private UILabel     tipsLbl;
    [SerializeField]
    private UIButton    volumeBtn;
    [SerializeField]
    private GameObject  volumeOnSprt;
    [SerializeField]
    private GameObject  volumeOffSprt;
    [SerializeField]
    private UIButton    returnBtn;
    [SerializeField]
    private UIButton    giveUpBtn;

    protected override void Init()
    {
        returnBtn.onClick.Add(new EventDelegate(ReturnGame));
        giveUpBtn.onClick.Add(new EventDelegate(GiveUpGame));
        volumeBtn.onClick.Add(new EventDelegate(ChangeSoundState));
    }

    private void ReturnGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        SingletonMonoBehaviour<GameManager>.Instance.Resume();
    }
    private void GiveUpGame()
    {
        AudioManager.PlayGUIsound(GuiSounds.Click);
        SingletonMonoBehaviour<GameManager>.Instance.GiveUp();
    }

    private void UpdateVolumeIcons()
    {
        float volume = AudioManager.GetVolume(SoundCategories.Global);

        // Any volume above 0.05 counts as on, so 0.03 shows the muted icon.
        if (volume > 0.05F)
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
        float volume = AudioManager.GetVolume(SoundCategories.Global);

        // The toggle is all or nothing: an audible volume drops to 0 and a muted one goes to 1,
        // whatever level it had before.
        if (volume > 0.05F)
        {
            AudioManager.SetGlobalVolume(SoundCategories.Global, 0);
        }
        else
        {
            AudioManager.SetGlobalVolume(SoundCategories.Global, 1);
        }

        UpdateVolumeIcons();
    }

    public override void Show()
    {
        // Icons are updated before the base show so the panel appears with the current sound
        // state.
        UpdateVolumeIcons();

        base.Show();
    }
    public override void Hide()
    {
        AudioManager.ResetAllTmpVolume();

        base.Hide();
    }
}
