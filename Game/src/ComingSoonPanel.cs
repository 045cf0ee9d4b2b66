/*
 * Placeholder panel whose only control is a back button that plays a click sound and returns the
 * menu to the previous panel.
 */
#pragma warning disable 649
using UnityEngine;

public class ComingSoonPanel : PanelControl
{
    [SerializeField]
    private UIButton backBtn;
    public override void Show()
    {
        gameObject.SetActive(true);
        base.Show();
    }
    protected override void Init()
    {
        // Init is called once from PanelControl.Awake, so the Back listener is added once per
        // instance.
        backBtn.onClick.Add(new EventDelegate(Back));
    }
    protected override void Relese()
    {
    }
    private void Back()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
        MenuManager.Instance.OnShowPrevious();
    }
}
