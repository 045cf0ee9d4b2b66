/*
 * Lists the things the selected hero can use at its current level, grouped by the configured store
 * groups and subgroups. Each subgroup with at least one such thing gets one scroll item. Items are
 * instantiated from a template into a wrap container; Clear destroys them, and callers clear
 * before running Init again. Selecting inside an item scrolls the list to it, and a click on the
 * drag-and-drop bar resets every item.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopRecommendTab : ShopTab {
	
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

	private List<ShopScrollThingPriceItem> items = new List<ShopScrollThingPriceItem>();
		
	public override void Init (System.Action<string> selector) {
        foreach (var group in storeGroups) {
            var subgroups = new List<string>(SingletonMonoBehaviour<StorePricesManager>.Instance.GetAllSubgroupsFromGroup(group));
            // Numbering restarts for each group and advances only when an item is created, giving
            // names of the form 0-group-subgroup-item.
            var i = 0;
            foreach (var subgroup in subgroups) {
                var prices = new List<StorePrice>(SingletonMonoBehaviour<StorePricesManager>.Instance.GetPricesByGroupAndSubgroup(group, subgroup));
                var availablePrices = new List<StoreThingPrice>();
                var heroLevel = SingletonMonoBehaviour<PlayersManager>.Instance.GetHeroLevel(SelectHeroManager.SelectedHeroType);
                foreach (var item in prices) {
                    // The cast requires every price in these groups to be a StoreThingPrice; any
                    // other kind throws InvalidCastException.
                    var thingPrice = (StoreThingPrice)item;

                    if (SingletonMonoBehaviour<ThingsManager>.Instance.IsThingAvailableForUse(thingPrice.ThingId) &&
                        heroLevel >= SingletonMonoBehaviour<ThingsManager>.Instance.GetMinHeroLeveForThingById(thingPrice.ThingId) &&
                        SingletonMonoBehaviour<ThingsManager>.Instance.IsValidHeroesForThing(thingPrice.ThingId, SelectHeroManager.SelectedHeroType)) {
                        availablePrices.Add(thingPrice);
                    }
                }
                if (availablePrices.Count > 0) {
                    var item = CreateItem(i++ + "-" + group + "-" + subgroup + "-item");
                    item.Init(availablePrices.ToArray(), selector);
                    item.OnSelected += Selector;

                    // Every item shows its separator here; after the loop only the last item hides
                    // it.
                    item.HideSeparator(false);
                }
            }
        }

        if (items.Count > 0) {
            items[items.Count - 1].HideSeparator(true);
        }

		contentWrapper.Reposition();
		scrollList.NeedReinit = true;
		contentWrapper.Wrap();

		// The handler is assigned rather than added, so running Init again still leaves one click
		// handler.
		UIEventListener.Get(dragAndDropBar.gameObject).onClick = delegate (GameObject target) {
			foreach (var item in items) {
				item.Reset();	
			}
		};
	}

    public void Clear() {
        scrollList.ForceResetPosition();
        foreach (var item in items) {
            Destroy(item.gameObject);
        }
        items.Clear();
        contentWrapper.Clear();
    }

	/// <summary>
	/// Keeps the bar fixed in view by offsetting it opposite to the scroll position: a scroll at
	/// (0, 120) puts the bar at (0, -120).
	/// </summary>
	private void Update () {
        if (dragAndDropBar.IsShow) {
			dragAndDropBar.LocalPosition = -scrollList.CachedTransform.localPosition;
		}
	}

	private void Selector(UIWidget rootItem, UIWidget childItem) {
		ScrollTo(childItem);
	}

	/// <summary>
	/// Uses only the vertical part of the offset that brings the content inside the clip area.
	/// Offsets whose squared length is 0.1 or less are ignored. Otherwise the target is rounded to
	/// whole units and reached through a SpringPanel set to strength 8.
	/// </summary>
	public void ScrollTo (UIWidget content) {
        Bounds containerBounds = NGUIMath.CalculateRelativeWidgetBounds(scrollList.CachedTransform, content.cachedTransform, true, true);
        Vector3 constraintOffset = scrollList.panel.CalculateConstrainOffset(containerBounds.min, containerBounds.max);
		constraintOffset.x = 0f;
        if (constraintOffset.sqrMagnitude > 0.1f){
			var dest = (scrollList.CachedTransform.localPosition) + constraintOffset;
            dest.x = Mathf.Round(dest.x);
            dest.y = Mathf.Round(dest.y);
			var sp = SpringPanel.Begin(scrollList.gameObject, dest, 13.0f);
			sp.strength = 8.0f;
		}
	}

	private ShopScrollThingPriceItem CreateItem (string itemName) {
        var item = ((GameObject)Instantiate(itemTemplate.gameObject, itemTemplate.Position, itemTemplate.Rotation)).GetComponent<ShopScrollThingPriceItem>();
        item.gameObject.SetActive(true);
        item.name = itemName;
		contentWrapper.Add(item);
		item.LocalScale = itemTemplate.LocalScale;
		item.LocalRotation = itemTemplate.LocalRotation;
		items.Add(item);
		return item;
	}

	public override void Show() {
		foreach (var item in items) {
			item.Reset();
			item.UpdateItem();
			item.Show();
		}
		base.Show();
	}

	public override void Hide() {
		foreach (var item in items) {
			item.Hide();
		}
		base.Hide();
	}
}
