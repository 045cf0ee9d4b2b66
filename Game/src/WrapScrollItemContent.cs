/*
 * Keeps a list of IWrapContent items under scrollContentRoot and lays them out end to end along
 * the scroll view's movement axis. It turns each item's GameObject on or off depending on whether
 * the item overlaps the panel's clip area. Wrap does this visibility pass, and once the Panel
 * getter has run, the panel's onClipMove also calls it on every scroll. Items added with Add get
 * positions only when Reposition or a sort runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WrapScrollItemContent : MonoBehaviour {

    [SerializeField]
    private Transform scrollContentRoot;

    [SerializeField]
    private ManualBoundsScrollView scrollView;

    private UIPanel panel;

    #region Callbacks

    /// <summary>
    /// The first read caches the scroll view's panel and sets its onClipMove to OnMove, replacing
    /// any handler already there. Only Wrap reads this property, so scrolling triggers Wrap only
    /// after Wrap has been called once.
    /// </summary>
    private UIPanel Panel {
        get {
            if(panel == null) {
                panel = scrollView.panel;
                panel.onClipMove = OnMove;
            }
            return panel;
        }
    }

    private bool IsHorizontal {
        get {
            return scrollView.movement == UIScrollView.Movement.Horizontal;
        }
    }

    private List<IWrapContent> items = new List<IWrapContent>();

    private void OnMove(UIPanel p) {
        Wrap();
    }

    #endregion Callbacks

    #region Private

    private int SortByName(IWrapContent a, IWrapContent b) {
        return string.Compare(a.GameObject.name, b.GameObject.name);
    }

    private int SortHorizontal(IWrapContent a, IWrapContent b) {
        return a.LocalPosition.x.CompareTo(b.LocalPosition.x);
    }

    /// <summary>
    /// Descending y puts the topmost item first, just as SortHorizontal puts the leftmost first.
    /// </summary>
    private int SortVertical(IWrapContent a, IWrapContent b) {
        return b.LocalPosition.y.CompareTo(a.LocalPosition.y);
    }
    #endregion Private

    #region Public
    /// <summary>
    /// Packs items from the content root's origin in list order. Horizontally, each x grows by the
    /// widths before it, so widths 100, 150, 80 give x = 0, 100, 250; vertically, y falls by each
    /// height instead.
    /// </summary>
    public void Reposition() {
        var localPosition = Vector3.zero;
        for(int i = 0, imax = items.Count; i < imax; ++i) {
            items[i].LocalPosition = localPosition;
            if(IsHorizontal)
                localPosition.x += items[i].Size.x;
            else
                localPosition.y -= items[i].Size.y;
        }
    }

    /// <summary>
    /// Only parents and records the item; it keeps its current position until Reposition or a sort
    /// runs.
    /// </summary>
    public void Add(IWrapContent newItem) {
        newItem.Parent = scrollContentRoot;
        items.Add(newItem); 
    }

    public void Clear() {
        items.Clear();
    }

    /// <summary>
    /// Sorting by current positions and then repositioning keeps the visual order but closes any
    /// gaps between items.
    /// </summary>
    public void SortBasedOnScrollMovement() {
        if(IsHorizontal) {
            items.Sort(SortHorizontal);
        } else {
            items.Sort(SortVertical);
        }
        Reposition();
    }

    public void SortAlphabetically() {
        items.Sort(SortByName);
        Reposition();
    }

    public void Wrap() {
        // The clip corners are moved into the content root's space; corners 0 and 2 then serve as
        // the lower and upper bounds, and their midpoint as the centre.
        var corners = Panel.worldCorners;

        for(int i = 0; i < 4; ++i) {
            var v = corners[i];
            v = scrollContentRoot.InverseTransformPoint(v);
            corners[i] = v;
        }

        var center = Vector3.Lerp(corners[0], corners[2], 0.5f);

        for(int i = 0, imax = items.Count; i < imax; i++) {
            IWrapContent item = items[i];
            // min and max are reset for every item because they are widened by that item's size
            // below.
            float min = IsHorizontal ? corners[0].x : corners[0].y;
            float max = IsHorizontal ? corners[2].x : corners[2].y;
            float itemPosition = IsHorizontal ? item.LocalPosition.x : item.LocalPosition.y;

            if(IsHorizontal) {
                // Widening by pivot lets an item count as inside while any part of it overlaps the
                // clip. A left-pivoted item 100 wide extends 100 to the right of its position, so
                // min drops by 100; a centred one lowers min and raises max by 50 each.
                switch(item.Pivot) {
                    case UIWidget.Pivot.TopLeft:
                    case UIWidget.Pivot.Left:
                    case UIWidget.Pivot.BottomLeft: {
                        min -= item.Size.x;
                    } break;
                    case UIWidget.Pivot.Top:
                    case UIWidget.Pivot.Center:
                    case UIWidget.Pivot.Bottom: {
                        min -= item.Size.x / 2.0f;
                        max += item.Size.x / 2.0f;
                    } break;
                    case UIWidget.Pivot.TopRight:
                    case UIWidget.Pivot.Right:
                    case UIWidget.Pivot.BottomRight: {
                        max += item.Size.x;
                    } break;
                }
                itemPosition += Panel.clipOffset.x - scrollContentRoot.localPosition.x - center.x;
            } else {
                switch(item.Pivot) {
                    case UIWidget.Pivot.TopLeft:
                    case UIWidget.Pivot.Top:
                    case UIWidget.Pivot.TopRight: {
                        max += item.Size.y;
                    } break;
                    case UIWidget.Pivot.Left:
                    case UIWidget.Pivot.Center:
                    case UIWidget.Pivot.Right: {
                        max += item.Size.y / 2.0f;
                        min -= item.Size.y / 2.0f;
                    } break;
                    case UIWidget.Pivot.BottomLeft:
                    case UIWidget.Pivot.Bottom:
                    case UIWidget.Pivot.BottomRight: {
                        min -= item.Size.y;
                    } break;
                }
                itemPosition += Panel.clipOffset.y - scrollContentRoot.localPosition.y - center.y;
            }

            // Pressed items are skipped, and SetActive is called only when the state actually
            // changes; UpdateScrolParams runs only when an item is switched off.
            if(UICamera.IsPressed(item.GameObject) == false) {
                bool visible = item.GameObject.activeSelf;
                bool inside  = itemPosition > min && itemPosition < max;
                if(visible != inside) {
                    NGUITools.SetActive(item.GameObject, inside, false);
                    if(!inside) {
                        scrollView.UpdateScrolParams();
                    }
                }
            }
        }
    }
    #endregion Public
}
