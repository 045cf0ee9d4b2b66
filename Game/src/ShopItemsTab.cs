/*
 * Builds and runs the scrollable item shop tab. For each configured group, Init creates one list
 * item per subgroup that has at least one thing available for use, then lays out and wraps the
 * content; Clear destroys the items again. Clicking the drag-and-drop bar resets every item,
 * selecting a child inside an item scrolls it into view, and Show and Hide refresh and toggle all
 * items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopItemsTab : ShopTab
{
	#pragma warning disable 0649
	[SerializeField] private ShopDragAndDropBar dragAndDropBar;
	[SerializeField] private ManualBoundsScrollView scrollList;
	[SerializeField] private WrapScrollItemContent contentWrapper;
	[SerializeField] private ShopScrollThingPriceItem itemTemplate;
	[SerializeField] private String[] storeGroups;
    #pragma warning restore 0649
	
	private List<ShopScrollThingPriceItem> items = new List<ShopScrollThingPriceItem>();

	public override void Init(Action<string> selector)
	{
		foreach (String storeGroup in storeGroups)
		{
			List<String> subgroups = new List<String>(StorePricesManager.Instance.GetAllSubgroupsFromGroup(storeGroup));
			Int32 counter = 0;
			foreach (String subgroup in subgroups)
			{
				List<StorePrice> prices = new List<StorePrice>(StorePricesManager.Instance.GetPricesByGroupAndSubgroup(storeGroup, subgroup));
				List<StoreThingPrice> thingPrices = new List<StoreThingPrice>();
				foreach (StorePrice price in prices)
				{
					// Every price in these groups is cast to StoreThingPrice, so any other price
					// type throws InvalidCastException.
					StoreThingPrice thingPrice = (StoreThingPrice)price;
					if (ThingsManager.Instance.IsThingAvailableForUse(thingPrice.ThingId))
					{
						thingPrices.Add(thingPrice);
					}
				}
				if (thingPrices.Count > 0)
				{
					// The counter restarts for each group and counts only subgroups that got an
					// item, so names run 0-group-subA-item, 1-group-subB-item, and so on.
					ShopScrollThingPriceItem item = CreateItem((counter++) + "-" + storeGroup + "-" + subgroup + "-" + "item");
					item.Init(thingPrices.ToArray(), selector);
					item.OnSelected += Selector;
					item.HideSeparator(false);
				}
			}
		}
		// Only the last item hides its separator.
		if (items.Count > 0)
		{
			items[items.Count - 1].HideSeparator(true);
		}
		contentWrapper.Reposition();
		scrollList.NeedReinit = true;
		contentWrapper.Wrap();
		
		UIEventListener.Get(dragAndDropBar.gameObject).onClick = delegate(GameObject target) {
			foreach (ShopScrollThingPriceItem item in items)
			{
				item.Reset();
			}
		};
	}
	
	public void Clear()
	{
		scrollList.ForceResetPosition();
		foreach (ShopScrollThingPriceItem item in items)
		{
			Destroy(item.gameObject);
		}
		items.Clear();
		contentWrapper.Clear();
	}

	private void Update()
	{
		if (dragAndDropBar.IsShow)
		{
			// While the bar is shown, it is moved opposite to the scroll offset, which keeps it
			// fixed in place as the list scrolls.
			dragAndDropBar.LocalPosition = -scrollList.CachedTransform.localPosition;
		}
	}
	
	private void Selector(UIWidget rootItem, UIWidget childItem)
	{
		ScrollTo(childItem);
	}
	
	public void ScrollTo(UIWidget content)
	{
		// Finds how far the panel must shift to fit the widget's bounds and ignores the horizontal
		// part. It springs only when the offset is longer than about 0.32 units (squared length
		// above 0.1), and the target is rounded to whole units.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollList.CachedTransform, content.cachedTransform, true, true);
		Vector3 direction = scrollList.panel.CalculateConstrainOffset(bounds.min, bounds.max);
		direction.x = 0;
		if(direction.sqrMagnitude > 0.1f)
        {			
            Vector3 viewPort = scrollList.CachedTransform.localPosition + direction;
            viewPort.x = Mathf.Round(viewPort.x);
            viewPort.y = Mathf.Round(viewPort.y);
            SpringPanel.Begin(scrollList.gameObject, viewPort, 13f).strength = 8f;
		}
	}
	
	private ShopScrollThingPriceItem CreateItem(String itemName)
	{
		// Clones the template at its world position and rotation. Local scale and rotation are
		// copied only after the clone is added to the wrapper.
		ShopScrollThingPriceItem inline  = (Instantiate(itemTemplate.gameObject, itemTemplate.Position, itemTemplate.Rotation) as GameObject).GetComponent<ShopScrollThingPriceItem>();
		inline.gameObject.SetActive(true);
		inline.name = itemName;
		contentWrapper.Add(inline);
		inline.LocalScale = itemTemplate.LocalScale;
		inline.LocalRotation = itemTemplate.LocalRotation;
		items.Add(inline);
		return inline;
	}
	
	public override void Show()
	{
		foreach (ShopScrollThingPriceItem item in items)
		{
			item.Reset();
			item.UpdateItem();
			item.Show();
		}
		base.Show();
	}
	
	public override void Hide()
	{
		foreach (ShopScrollThingPriceItem item in items)
		{
			item.Hide();
		}
		base.Hide();
	}
}
