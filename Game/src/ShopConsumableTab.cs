/*
 * Builds a scrolling shop list with one ShopScrollThingPriceItem for each store group and subgroup
 * pair that has at least one thing ThingsManager reports as available for use. Groups are taken in
 * storeGroups order. Init creates the items through CreateItem, which clones itemTemplate into
 * contentWrapper and records each clone in items; it then lays out the wrapper and wires the
 * drag-and-drop bar. An item's OnSelected event goes through Selector to ScrollTo, which springs
 * the panel vertically until the chosen widget is in view. Clear destroys everything Init built,
 * and because Init only appends, calling Init again without Clear adds a second set of items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopConsumableTab : ShopTab
{
    [SerializeField]
    private ShopDragAndDropBar dragAndDropBar;
    [SerializeField]
    private ManualBoundsScrollView scrollList;
    [SerializeField]
    private WrapScrollItemContent contentWrapper;
    [SerializeField]
    private ShopScrollThingPriceItem itemTemplate;
    [SerializeField]
    private string[] storeGroups;
    /// <summary>
    /// Holds every item CreateItem has made, in creation order. Clear is the only place it is
    /// emptied, and its last entry is the one whose separator Init hides.
    /// </summary>
    private List<ShopScrollThingPriceItem> items = new List<ShopScrollThingPriceItem>();

    public override void Init(Action<string> selector)
    {
        foreach (string storeGroup in this.storeGroups)
        {
            // `counter` restarts for every group and counts only the items actually created, so names
            // run "0-<group>-<sub>-item", "1-…" within each group.
            List<string> subgroups = new List<string>(SingletonMonoBehaviour<StorePricesManager>.Instance.GetAllSubgroupsFromGroup(storeGroup));
            int counter = 0;
            using (List<string>.Enumerator enumerator2 = subgroups.GetEnumerator())
            {
                    while (enumerator2.MoveNext())
                {
                    string subGroupId = enumerator2.Current;
                    List<StorePrice> prices = new List<StorePrice>(SingletonMonoBehaviour<StorePricesManager>.Instance.GetPricesByGroupAndSubgroup(storeGroup, subGroupId));
                    List<StoreThingPrice> thingPrices = new List<StoreThingPrice>();
                    using (List<StorePrice>.Enumerator enumerator3 = prices.GetEnumerator())
                    {
                        while (enumerator3.MoveNext())
                        {
                            // Each price in these subgroups is cast to StoreThingPrice, so any
                            // other StorePrice subtype would throw InvalidCastException here.
                            StoreThingPrice storeThingPrice = (StoreThingPrice)enumerator3.Current;
                            if (SingletonMonoBehaviour<ThingsManager>.Instance.IsThingAvailableForUse(storeThingPrice.ThingId) == true)
                            {
                                thingPrices.Add(storeThingPrice);
                            }
                        }
                    }
                    // A subgroup with no usable things gets no item and does not advance `counter`.
                    if (thingPrices.Count > 0)
                    {
                        ShopScrollThingPriceItem item = this.CreateItem(string.Concat(new object[]
                        {
                            counter++,
                            "-",
                            storeGroup,
                            "-",
                            subGroupId,
                            "-item"
                        }));
                        // The item receives the filtered prices and the selector passed to Init.
                        // The separate OnSelected subscription below is what drives scrolling.
                        item.Init(thingPrices.ToArray(), selector);
                        item.OnSelected += this.Selector;
                        // Every item first shows its separator, and after the loop only the last
                        // one is hidden, so separators sit between items but not after the final
                        // one.
                        item.HideSeparator(false);
                    }
                }
            }
        }
        if (this.items.Count > 0)
        {
            this.items[this.items.Count - 1].HideSeparator(true);
        }
        this.contentWrapper.Reposition();
        this.scrollList.NeedReinit = true;
        this.contentWrapper.Wrap();

            // This assignment replaces any earlier onClick handler on the bar, so only one reset
            // handler exists even if Init runs twice.
            UIEventListener.Get(this.dragAndDropBar.gameObject).onClick=delegate(GameObject target)
        {
            foreach (ShopScrollThingPriceItem current in this.items)
            {
                current.Reset();
            }
        };
    }

    public void Clear()
    {
        this.scrollList.ForceResetPosition();
        foreach (ShopScrollThingPriceItem current in this.items)
        {
            UnityEngine.Object.Destroy(current.gameObject);
        }
        this.items.Clear();
        this.contentWrapper.Clear();
    }

    private void Update()
    {
        if (this.dragAndDropBar.IsShow)
        {
            // Runs every frame while the bar is visible and sets it to the negated scroll offset;
            // with the list at local y = 120, the bar goes to y = -120.
            this.dragAndDropBar.LocalPosition = -this.scrollList.CachedTransform.localPosition;
        }
    }

    private void Selector(UIWidget rootItem, UIWidget childItem)
    {
        this.ScrollTo(childItem);
    }

    public void ScrollTo(UIWidget content)
    {
        Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.scrollList.CachedTransform, content.cachedTransform, true, true);
        Vector3 constraint = this.scrollList.panel.CalculateConstrainOffset(bounds.min, bounds.max);
        // The horizontal correction is dropped, so the list only ever scrolls vertically.
        constraint.x = 0f;
        // Offsets shorter than about 0.32 units (a squared length of 0.1) are ignored, so a widget
        // that is already in view starts no spring.
        if (constraint.sqrMagnitude > 0.1f)
        {
            Vector3 localPosition = this.scrollList.CachedTransform.localPosition + constraint;
            localPosition.x = Mathf.Round(localPosition.x);
            localPosition.y = Mathf.Round(localPosition.y);
            // Begin is given strength 13, but the returned SpringPanel's strength is then set to
            // 8, which is the value it actually moves with.
            SpringPanel.Begin(this.scrollList.gameObject, localPosition, 13f).strength = 8f;
        }
    }

    private ShopScrollThingPriceItem CreateItem(string itemName)
    {
        ShopScrollThingPriceItem item = ((GameObject)UnityEngine.Object.Instantiate(this.itemTemplate.gameObject, this.itemTemplate.Position, this.itemTemplate.Rotation)).GetComponent<ShopScrollThingPriceItem>();
        // Instantiate copies the template's active state, so the clone is switched on explicitly.
        item.gameObject.SetActive(true);
        item.name = itemName;
        this.contentWrapper.Add(item);
        // Scale and rotation are copied from the template only after the item has been added to
        // the wrapper.
        item.LocalScale = this.itemTemplate.LocalScale;
        item.LocalRotation = this.itemTemplate.LocalRotation;
        this.items.Add(item);
        return item;
    }

    public override void Show()
    {
        foreach (ShopScrollThingPriceItem current in this.items)
        {
            // Each item is reset and refreshed before it is shown, and only then is the tab itself
            // shown.
            current.Reset();
            current.UpdateItem();
            current.Show();
        }
        base.Show();
    }

    public override void Hide()
    {
        foreach (ShopScrollThingPriceItem current in this.items)
        {
            current.Hide();
        }
        base.Hide();
    }
}
