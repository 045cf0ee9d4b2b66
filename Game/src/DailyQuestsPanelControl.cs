/*
 * Opens a daily quests panel as soon as the object starts, resetting every day sprite to the
 * normal look, and closes it from its close button.
 */
#pragma warning disable 649
using UnityEngine;

public class DailyQuestsPanelControl : MonoBehaviour
{
    [SerializeField]
    private GameObject panel;
    [SerializeField]
    private UISprite[] days;
    [SerializeField]
    private string normalSpriteName;
    [SerializeField]
    private string selectSpriteName;
    [SerializeField]
    private UILabel description;
    [SerializeField]
    private UILabel awards;
    [SerializeField]
    private UIProgressBar progress;
    [SerializeField]
    private UILabel progressPercent;
    [SerializeField]
    private UIButton closeButton;
    private void Start()
    {
        closeButton.onClick.Add(new EventDelegate(HidePanel));
        // The panel opens straight away on Start, with no condition checked.
        ShowPanel();
    }
    private void ShowPanel()
    {
        Init();
        panel.SetActive(true);
    }
    private void Init()
    {
        // Every day sprite is set to the normal sprite name, so no day appears selected.
        foreach (var day in days)
        {
            day.spriteName = normalSpriteName;
        }
    }
    private void HidePanel()
    {
        // Only the panel child is deactivated; this component's object stays active.
        panel.SetActive(false);
    }
}
