/*
 * Shows the achievements list as a grid of rows cloned from a template, one row per achievement
 * returned by the achievements manager. Show runs the base panel show and then fills the rows.
 * Init wires the close button to Back, which plays a click sound and asks the menu manager to show
 * the previous menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementsPanelControl : PanelControl
{
    [SerializeField]
    private UIEventListener closeBtn;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private AchievementItem itemTemplate;

    private List<AchievementItem> items = new List<AchievementItem>();

    public override void Show()
    {
        base.Show();
        InitItems();
    }

    private void InitItems()
    {
        // Rows are made on the first Show and filled again on every Show, so each shows the current progress.
        List<AchievementBase> achievements = SingletonMonoBehaviour<AchievementsManager>.Instance.GetAchievements();
        for (int i = 0; i < achievements.Count; i++)
        {
            if (i == items.Count)
            {
                // A new row is cloned only when the index reaches the number of rows built so far.
                // For example, with 5 achievements and 3 existing rows, rows 3 and 4 are made and
                // rows 0 to 2 are reused.
                AchievementItem item = ((GameObject)Instantiate(itemTemplate.gameObject)).GetComponent<AchievementItem>();
                item.gameObject.SetActive(true);
                item.name = achievements[i].id;
                grid.AddChild(item.CachedTransform);
                item.CachedTransform.localScale = Vector3.one;
                items.Add(item);
            }
            // Each achievement is cast to AchievementTargetValue before being passed to its row.
            items[i].Init((AchievementTargetValue)achievements[i]);
        }
    }

    protected override void Init()
    {
        closeBtn.onClick = target => Back();
    }

    private void Back()
    {
        AudioManager.PlayGUIsound(GuiSounds.ClickWhoosh);
        SingletonMonoBehaviour<MenuManager>.Instance.OnShowPrevious();
    }
}
