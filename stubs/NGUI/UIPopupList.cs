// Stand-in for NGUI (UIPopupList): a drop-down choice of items, each with optional data; runs onChange when the choice changes.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	/// <summary>
	/// The list whose onChange list is running (null otherwise).
	/// </summary>
	public static UIPopupList current;

	public List<string> items = new List<string>();
	public List<object> itemData = new List<object>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField]
	private string mSelectedItem;
	private object mData;

	/// <summary>
	/// The chosen item; setting it picks up the item's data and runs onChange.
	/// </summary>
	public string value
	{
		get { return mSelectedItem; }
		set
		{
			if (mSelectedItem == value)
			{
				return;
			}
			mSelectedItem = value;
			int index = value != null ? items.IndexOf(value) : -1;
			mData = index >= 0 && index < itemData.Count ? itemData[index] : null;
			UIPopupList before = current;
			current = this;
			try
			{
				EventDelegate.Execute(onChange);
			}
			finally
			{
				current = before;
			}
		}
	}

	/// <summary>
	/// The data of the chosen item.
	/// </summary>
	public object data
	{
		get { return mData; }
	}

	public void AddItem(string text)
	{
		AddItem(text, null);
	}

	public void AddItem(string text, object data)
	{
		items.Add(text);
		itemData.Add(data);
	}

	public void Clear()
	{
		items.Clear();
		itemData.Clear();
	}
}
