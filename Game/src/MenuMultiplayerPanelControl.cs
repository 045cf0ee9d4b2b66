using UnityEngine;
public class MenuMultiplayerPanelControl : PanelControl
{
    [SerializeField]
    private GameObject body;
    /// <summary>
    /// Toggles the body object directly, with no fade and no state change.
    /// </summary>
    public override void Show()
    {
        body.SetActive(true);
    }
    public override void Hide()
    {
        body.SetActive(false);
    }
}
