/*
 * One row of the Popup dropdown. It keeps the unlocalized value key, shows its localized text,
 * reports clicks through ClickItem and highlights itself while its button is hovered or pressed.
 */
using System;
using UnityEngine;

public class PopupItem : CachedMonoBehaviour
{
	#region Fields
	private UIButton cachedBtn;
	[SerializeField]
	private UILabel label;
	[SerializeField]
	private int height;
	[SerializeField]
	private GameObject selector;
	private Vector3 activePosition;
	private string value;
	#endregion Fields
	
	#region	Properties
	public UIButton CachedBtn
	{
		// Found lazily on first use, on this object or a parent, and then cached.
		get{ return cachedBtn ?? (cachedBtn = GetComponentInParent<UIButton>());}
	}
	
	public string Value
	{
		// Returns the raw key passed to Init, not the localized label text; Popup stores this key
		// as CurrentValue.
		get { return value; }
	}
	public Vector3 ActivePosition
	{
		get { return activePosition; }
		set { activePosition = value; }
	}
	public int Height
	{
		get { return height;}
	}
	#endregion Properties
	
	#region Events
	public event Action<PopupItem> ClickItem;
	#endregion Events
	
	#region Methods
	public void Init(string str)
	{
		this.value = str;
		label.text = str.Localized();
	}
	
	private void OnClick()
	{
		if(ClickItem != null)
		{
			ClickItem(this);
		}
	}

	private void Update()
	{
		if(CachedBtn.state == UIButtonColor.State.Pressed || CachedBtn.state == UIButtonColor.State.Hover)
		{
		    // SetActive is called only when the highlight actually has to change.
		    if(!selector.activeSelf)
		    {
		        selector.SetActive(true);
		    }
		}
		else
		{
		    if(selector.activeSelf)
		    {
		        selector.SetActive(false);
		    }
		}
	}
	#endregion Methods
}
