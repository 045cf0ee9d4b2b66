/*
 * Fills the local leaderboard tab from LeaderboardManager's users for this tab's type. An empty
 * user list leaves the current rows in place; otherwise Init clears old rows, sorts by points from
 * highest, assigns places from 1 and builds three top rows followed by up, center and down
 * composite rows. After building, the wrapper repositions its content and the scroll view is reset
 * to the start set by its pivot. Show and Hide forward to every row before running the base tab
 * tween, and ScrollTo moves the list vertically toward a widget.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoSerializableClasses;

public class LeaderboardLocalTab : LeaderboardTab 
{
	#region Variables
	
	[SerializeField]
	private ManualBoundsScrollView scrollList;
	
	[SerializeField]
	private WrapScrollItemContent contentWrapper;
	
	[SerializeField]
	private LeaderboardScrollTopItem topItemTemplate;
	[SerializeField]
	private LeaderboardScrollCompositeItem upItemTemplate;
	[SerializeField]
	private LeaderboardScrollCompositeItem centerItemTemplate;
	[SerializeField]
	private LeaderboardScrollCompositeItem downItemTemplate;
	
	private List<LeaderboardScrollTopItem> topItems = new List<LeaderboardScrollTopItem>();
	private List<LeaderboardScrollCompositeItem> compositeItems = new List<LeaderboardScrollCompositeItem>();
	
	#endregion
	
	#region Methods
	
	public override void Init()
	{
		List<ProtoLeaderboardUserInfo> users = LeaderboardManager.GetUsersBy(Type);
		
		
		if(users.Count > 0)
		{
			Clear ();		
			
			// Negating CompareTo sorts highest points first; because List.Sort is not stable, ties
			// have no guaranteed order.
			users.Sort(SortHorizontal);
			for(int i = 0; i < users.Count; i++)
			{
				users[i].placeNumber = i + 1;
				// Rows 0 to 2 use the top template, row 3 the up template, the final row the down
				// template and all others the center template; when there are exactly four users
				// the i == 3 test wins, so the down template is not used.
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
					// Shadows go on odd indices, alternating the rows from row 3 onward.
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
			
			contentWrapper.Reposition();
			
			scrollList.InvalidateBounds();
			scrollList.NeedRecalculateBounds();
			Vector2 pivotOffset = NGUIMath.GetPivotOffset(scrollList.contentPivot);
			scrollList.SetDragAmount(pivotOffset.x, 1f - pivotOffset.y, false);
			// For a top-left pivot GetPivotOffset returns (0,1), so the drag amount is (0,0), the
			// top-left start; the second call repeats it with scrollbar updating enabled.
			scrollList.SetDragAmount(pivotOffset.x, 1f - pivotOffset.y, true);
		}
	}
	
	private int SortHorizontal(ProtoLeaderboardUserInfo a, ProtoLeaderboardUserInfo b)
	{
		return -a.points.CompareTo(b.points);
	}	
	
	public void Clear()
	{
		foreach(var item in topItems)
		{
			Destroy(item.gameObject);
		}
		topItems.Clear();
		
		foreach(var item in compositeItems)
		{
			Destroy(item.gameObject);
		}
		compositeItems.Clear();
		
		contentWrapper.Clear();
	}
	
	public void ScrollTo(UIWidget content)
	{	
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(scrollList.CachedTransform, content.cachedTransform, true, true);
		Vector3 constraint = scrollList.panel.CalculateConstrainOffset(bounds.min, bounds.max);
		constraint.x = 0f;
		// Only the vertical offset is kept, and a movement whose squared length is 0.1 or less,
		// about 0.32 units, is skipped.
		if(constraint.sqrMagnitude > 0.1f)
		{
			// The target position is rounded to whole units before the spring starts.
			Vector3 localPosition = scrollList.CachedTransform.localPosition + constraint;
			localPosition.x = Mathf.Round(localPosition.x);
			localPosition.y = Mathf.Round(localPosition.y);
			
			SpringPanel.Begin(scrollList.gameObject, localPosition, 13f).strength = 8f;		
		}
	}
	
	
	private LeaderboardScrollTopItem CreateTopItem(string itemName)
	{
		var item = ((GameObject)GameObject.Instantiate(topItemTemplate.gameObject, topItemTemplate.Position, topItemTemplate.Rotation)).GetComponent<LeaderboardScrollTopItem>();
		item.gameObject.SetActive(true);
		item.name = itemName;
		contentWrapper.Add(item);
		item.LocalScale = topItemTemplate.LocalScale;
		item.LocalRotation = topItemTemplate.LocalRotation;
		
		topItems.Add(item);
		
		return item;
	}
	
	private LeaderboardScrollCompositeItem CreateBottomItem(string itemName, LeaderboardScrollCompositeItem itemTemplate)
	{
		var item = ((GameObject)GameObject.Instantiate(itemTemplate.gameObject, itemTemplate.Position, itemTemplate.Rotation)).GetComponent<LeaderboardScrollCompositeItem>();
		item.gameObject.SetActive(true);
		item.name = itemName;
		contentWrapper.Add(item);
		item.LocalScale = itemTemplate.LocalScale;
		item.LocalRotation = itemTemplate.LocalRotation;
		
		compositeItems.Add(item);
		
		return item;
	}
	
	#endregion
	
	public override void Show ()
	{
		foreach(var item in topItems)
		{
			item.Show();
		}
		foreach(var item in compositeItems)
		{
			item.Show();
		}
		base.Show ();
	}
	
	public override void Hide ()
	{
		foreach(var item in topItems)
		{
			item.Hide();
		}
		foreach(var item in compositeItems)
		{
			item.Hide();
		}
		base.Hide ();
	}
	
}
