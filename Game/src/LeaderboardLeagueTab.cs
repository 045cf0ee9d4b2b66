/*
 * Builds a leaderboard tab from LeaderboardManager's users for this tab's Type. Users are sorted
 * by points, numbered by place, and instantiated from one of four templates into a
 * WrapScrollItemContent inside a ManualBoundsScrollView. After filling, the view's manual bounds
 * are refreshed and the scroll is reset to the content pivot. Clear destroys every created item,
 * and Show and Hide forward to all items before the base call. ScrollTo springs the list
 * vertically until a given widget is inside the clip area.
 */
using System;
using System.Collections.Generic;
using ProtoSerializableClasses;
using UnityEngine;

public class LeaderboardLeagueTab : LeaderboardTab
{
    [SerializeField] private ManualBoundsScrollView scrollList;
    [SerializeField] private WrapScrollItemContent contentWrapper;

    [SerializeField] private LeaderboardScrollTopItem topItemTemplate;
    [SerializeField] private LeaderboardScrollCompositeItem upItemTemplate;
    [SerializeField] private LeaderboardScrollCompositeItem centerItemTemplate;
    [SerializeField] private LeaderboardScrollCompositeItem downItemTemplate;

    private List<LeaderboardScrollTopItem> topItems = new List<LeaderboardScrollTopItem>();
    private List<LeaderboardScrollCompositeItem> compositeItems = new List<LeaderboardScrollCompositeItem>();

    public override void Init()
    {
        // With an empty list nothing is cleared, so the previously built rows stay on screen.
        List<ProtoLeaderboardUserInfo> users = LeaderboardManager.GetUsersBy(Type);
        if(users.Count > 0)
        {
            Clear();
            
            // Negating CompareTo sorts in descending order, so 500 points comes before 300.
            // List.Sort is unstable, so users with equal points may come out in either order.
            users.Sort(SortHorizontal);
            // Places are 1-based. With 6 users, indexes 0 to 2 use the top template, index 3 uses
            // the up template, index 5 uses the down template and index 4 uses the center
            // template. With exactly 4 users the i == 3 test runs first, so the last user gets the
            // up template.
            for (int i = 0; i < users.Count; i++)
            {
                users[i].placeNumber = i + 1;
                if(i < 3)
                {
                    LeaderboardScrollTopItem item = CreateTopItem(i + "-top-item");
                    item.Init(users[i]);
                    item.Show();
                    topItems.Add(item);
                }
                else if(i == 3)
                {
                    LeaderboardScrollCompositeItem item = CreateBottomItem(i + "-up-item", upItemTemplate);
                    item.Init(users[i]);
                    item.Show();
                    // Odd indexes get a shadow, which alternates the row background.
                    item.ShowShadow(i % 2 > 0);
                    compositeItems.Add(item);
                }
                else if(i == users.Count - 1)
                {
                    LeaderboardScrollCompositeItem item = CreateBottomItem(i + "-down-item", downItemTemplate);
                    item.Init(users[i]);
                    item.Show();
                    item.ShowShadow(i % 2 > 0);
                    compositeItems.Add(item);
                }
                else
                {
                    LeaderboardScrollCompositeItem item = CreateBottomItem(i + "-center-item", centerItemTemplate);
                    item.Init(users[i]);
                    item.Show();
                    item.ShowShadow(i % 2 > 0);
                    compositeItems.Add(item);
                }
            }

            // The wrapper lays the items out first so the bounds computed next include every row.
            contentWrapper.Reposition();
            scrollList.InvalidateBounds();
            // This clears the flag that otherwise keeps ManualBoundsScrollView.bounds frozen, so
            // the next read recomputes it from the new rows.
            scrollList.NeedRecalculateBounds();//NOTE: see ManualBoundsScrollView.bounds
            // The drag amount is set from the pivot: for a top-left pivot the offset is (0, 1),
            // giving a drag amount of (0, 0), the start of the list. It is set once without and
            // once with scrollbar updates.
            Vector2 pivotOffset = NGUIMath.GetPivotOffset(scrollList.contentPivot);
            scrollList.SetDragAmount(pivotOffset.x, 1f - pivotOffset.y, false);
            scrollList.SetDragAmount(pivotOffset.x, 1f - pivotOffset.y, true);
        }
    }

    /// <summary>
    /// The comparison is negated to give descending order by points.
    /// </summary>
    private int SortHorizontal(ProtoLeaderboardUserInfo x, ProtoLeaderboardUserInfo y)
    {
        return -x.points.CompareTo(y.points);
    }

    /// <summary>
    /// Both item lists own their GameObjects. These are destroyed before the wrapper's own list is
    /// cleared.
    /// </summary>
    public void Clear()
    {
        foreach (LeaderboardScrollTopItem topItem in topItems) {
            UnityEngine.Object.Destroy(topItem.gameObject);
        }
        topItems.Clear();

        foreach (LeaderboardScrollCompositeItem compositeItem in compositeItems) {
            UnityEngine.Object.Destroy(compositeItem.gameObject);
        }
        compositeItems.Clear();

        contentWrapper.Clear();
    }

    public void ScrollTo(UIWidget content)
    {
        // The widget's bounds are taken in the scroll view's local space, so the constraint offset
        // is the shift the panel needs to bring the widget inside its clip area.
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollList.CachedTransform, content.cachedTransform, true, true);
        Vector3 constraint = scrollList.panel.CalculateConstrainOffset(bounds.min, bounds.max);
        // Horizontal correction is dropped, so the list only scrolls vertically.
        constraint.x = 0f;
        // Offsets of about 0.3 units or less (squared length 0.1) are ignored, so a widget that is
        // already visible causes no motion.
        if(constraint.sqrMagnitude > 0.1f)
        {
            Vector3 localPosition = scrollList.CachedTransform.localPosition + constraint;
            // The target is rounded to whole units, so the springing panel settles on an integer
            // position.
            localPosition.x = Mathf.Round(localPosition.x);
            localPosition.y = Mathf.Round(localPosition.y);
            // Begin is called with strength 13, but the returned SpringPanel's strength is then
            // set to 8, which governs the motion.
            SpringPanel.Begin(scrollList.gameObject, localPosition, 13f).strength = 8f;
        }
    }

    /// <summary>
    /// The item is created at the template's world position and rotation and made active whatever
    /// the template's active state.
    /// </summary>
    private LeaderboardScrollTopItem CreateTopItem(string itemName)
    {
        LeaderboardScrollTopItem item = ((GameObject)Instantiate(topItemTemplate.gameObject, topItemTemplate.Position, topItemTemplate.Rotation)).GetComponent<LeaderboardScrollTopItem>();
        item.gameObject.SetActive(true);
        item.name = itemName;
        contentWrapper.Add(item);
        // Scale and rotation are copied after Add, so the template's local values apply once the
        // item is under the wrapper.
        item.LocalScale = topItemTemplate.LocalScale;
        item.LocalRotation = topItemTemplate.LocalRotation;
        topItems.Add(item);

        return item;
    }

    private LeaderboardScrollCompositeItem CreateBottomItem(string itemName, LeaderboardScrollCompositeItem itemTemplate)
    {
        LeaderboardScrollCompositeItem item = ((GameObject)Instantiate(itemTemplate.gameObject, itemTemplate.Position, itemTemplate.Rotation)).GetComponent<LeaderboardScrollCompositeItem>();
        item.gameObject.SetActive(true);
        item.name = itemName;
        contentWrapper.Add(item);
        item.LocalScale = itemTemplate.LocalScale;
        item.LocalRotation = itemTemplate.LocalRotation;
        compositeItems.Add(item);

        return item;
    }

    /// <summary>
    /// Items are shown before the base Show.
    /// </summary>
    public override void Show()
    {
        foreach (LeaderboardScrollTopItem topItem in topItems) {
            topItem.Show();
        }

        foreach (LeaderboardScrollCompositeItem compositeItem in compositeItems) {
            compositeItem.Show();
        }

        base.Show();
    }

    public override void Hide()
    {
        foreach (LeaderboardScrollTopItem topItem in topItems) {
            topItem.Hide();
        }

        foreach (LeaderboardScrollCompositeItem compositeItem in compositeItems) {
            compositeItem.Hide();
        }

        base.Hide();
    }
}
