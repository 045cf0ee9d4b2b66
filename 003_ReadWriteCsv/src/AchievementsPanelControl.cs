using UnityEngine;

public class AchievementsPanelControl : PanelControl
{
    [SerializeField]
    private UIEventListener closeBtn;

    public override void Show()
    {
        base.Show();
        InitItems();
    }

    private void InitItems()
    {
    }

    protected override void Init()
    {
        // Assigning rather than adding keeps one close handler even if Init runs again.
        closeBtn.onClick = target => Back();
    }

    private void Back()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
        SingletonMonoBehaviour<MenuManager>.Instance.OnShowPrevious();
    }
}
