/*
 * Multiplayer defeat panel whose only control, the cancel button, returns to the menu through
 * GameManager.
 */
using UnityEngine;

public class DefeateMulitplayerGamePanelControl : PanelControl
{
    [SerializeField] private UIButton cancelBtn;
    
    public override void Show()
    {
        base.Show();
    }
    
    protected override void Init()
    {
        // The base Init runs first, then the cancel click is bound.
        base.Init();
        
        cancelBtn.onClick.Add(
                new EventDelegate(() =>
                {
                    GameManager.Instance.OpenMenu();
                })
            );
    }
}
