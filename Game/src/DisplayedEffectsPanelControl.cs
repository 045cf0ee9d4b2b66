/*
 * Rebuilds a grid of effect items from scratch on each UpdatePanel call. Previous pooled items are
 * returned, and one pooled item is created and initialised per active effect. Scrolling is enabled
 * only when more than four effects are active. The grid is switched off at the end of the update
 * and back on in the next LateUpdate.
 */
using System.Collections.Generic;

using UnityEngine;

public class DisplayedEffectsPanelControl : CachedMonoBehaviour
{
	[SerializeField]
	private UIGrid grid;

	[SerializeField]
	private DisplayedEffectsPanelItem itemTemplate;
	
	[SerializeField]
	private UIScrollView scrollController;
	
	private List<DisplayedEffectsPanelItem> items = new List<DisplayedEffectsPanelItem>();
	
	private bool refreshPanel;
	
	public void UpdatePanel(IDisplayedEffect[] effects)
	{
		this.ClearItems();
		
		foreach(IDisplayedEffect effect in effects)
		{
			// Inactive effects get no item.
			if(!effect.EffectIsActive)
				continue;
			
			DisplayedEffectsPanelItem instItem = GetItem(effect);
			
			instItem.gameObject.SetActive(true);
			
			this.items.Add(instItem);
			
			grid.AddChild(instItem.CachedTransform);
			
			instItem.LocalPosition = Vector3.zero;
			instItem.LocalScale = Vector3.one;
			
			// The grid is repositioned after each added child so every item is laid out in turn.
			grid.Reposition();
		}
		
		if(this.scrollController != null)
		{
			this.scrollController.ResetPosition();
			
			float activedEffectsCount = 0;
			
			foreach(IDisplayedEffect effect in effects)
			{
				activedEffectsCount += (effect.EffectIsActive) ? 1 : 0;
			}
			
			// For example, 5 active effects enable scrolling, while 4 leave it disabled.
			this.scrollController.enabled = (activedEffectsCount > 4);
		}
		
		// The grid stays inactive until the next LateUpdate turns it back on through this flag.
		this.refreshPanel = true;
		grid.gameObject.SetActive(false);
	} // UpdatePanel()
	
	private void LateUpdate()
	{
		if(this.refreshPanel)
		{
			grid.gameObject.SetActive(true);
			
			this.refreshPanel = false;
		}
	} // LateUpdate()
	
	private bool IsContaine(EffectBase effect)
	{
		foreach(DisplayedEffectsPanelItem item in this.items)
		{
			if(item.Effect.Equals(effect))
				return true;
		}
		
		return false;
	} // IsContaine()
	
	private void ClearItems()
	{
		for(int j = 0; j < this.items.Count; j++)
		{
			// Items go back to the object pool rather than being destroyed outright.
			ObjectPoolController.Destroy(items[j].gameObject);
		}
		
		this.items.Clear();
	} // ClearItems()
	
	private DisplayedEffectsPanelItem GetItem(IDisplayedEffect effect)
	{
		DisplayedEffectsPanelItem item = ObjectPoolController.Instantiate(
						this.itemTemplate.gameObject
					).GetComponent<DisplayedEffectsPanelItem>();
		
		item.Init(effect);
		
		return item;
	} // GetItem()
	
	private void OnDestroy()
	{
		// This only empties the list; it does not return the items to the pool.
		this.items.Clear();
	} // OnDestroy()
}
