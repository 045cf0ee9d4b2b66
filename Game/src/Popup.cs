/*
 * Implements a dropdown: Init takes a list of value keys and a default, and the header shows the
 * current value localized. Clicking toggles a list of items holding every other value, which grow
 * out of the header with 0.1 s height, position and alpha tweens. Picking one sets CurrentValue,
 * raises SelectValue and closes the list, and losing selection or being disabled also closes it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Popup : CachedMonoBehaviour
{
	#region Fields
	private List<string> variables = new List<string>();
	private string currentValue;
	[SerializeField]
	private PopupItem itemTemplate;
	[SerializeField]
	private UISprite popupBackground;
	[SerializeField]
	private GameObject activePopupHeader;
	[SerializeField]
	private GameObject passivePopupHeader;
	[SerializeField]
	private UILabel currentValueLbl;
	private bool isOpen;
	private int maxHeight;
	private List<PopupItem> items = new List<PopupItem>();
	#endregion Fields
	
	#region	Properties
	public string CurrentValue
	{
		get{ return currentValue;}
		// SelectValue is raised on every set, including the one in Init, even when the value is
		// unchanged.
		protected set
		{
			currentValue = value;
			currentValueLbl.text = currentValue.Localized();
		    if (SelectValue != null)
            {
                SelectValue(currentValue);
            }
		}
	}
	#endregion Properties
	
	#region Events

    public event Action<string> SelectValue;
    public event Action ShowedPopup;
    public event Action HidedPopup;
	#endregion Events

	#region Methods
	private void CreateItems()
	{
		maxHeight = 0;
		for (int i = 0; i < items.Count; i++)
		{
			items[i].ClickItem -= ClickItem;
			Destroy(items[i].gameObject);
		}
		items.Clear();
		
		// Creates one item fewer than there are values, because the current value is never listed.
		for (int i = 0; i < variables.Count - 1; i++)
		{
			PopupItem item = ((GameObject)Instantiate(itemTemplate.gameObject, Vector3.zero, Quaternion.identity)).GetComponent<PopupItem>();
			item.Parent = popupBackground.transform;
			item.LocalScale = Vector3.one;
			item.LocalPosition = Vector3.zero;
			// Items stack downward by centre: with Height 40, item 0 sits at -20 and item 1 at
			// -60. maxHeight sums the heights to size the open background.
			item.ActivePosition = new Vector3(0, -(i * item.Height + item.Height / 2));
			item.ClickItem += ClickItem;
			maxHeight += item.Height;
			items.Add(item);
		}
		popupBackground.alpha = 0;
	}

	private void ClickItem(PopupItem item)
	{
		CurrentValue = item.Value;
		Hide();
	}

	private void Show()
	{
        isOpen = true;
		// isOpen is set before SwitchHeaderState runs, since that method reads it to pick the
		// header.
		TweenHeight.Begin(popupBackground, 0.1f, maxHeight);
        UpdateItemsValues();
		for (int i = 0; i < items.Count; i++)
		{
			TweenPosition.Begin(items[i].gameObject, 0.1f, items[i].ActivePosition);
		}
		
		TweenAlpha.Begin(popupBackground.gameObject, 0.1f, 1);
		SwitchHeaderState();

        if (ShowedPopup != null)
        {
            ShowedPopup();
        }
	}

    private void UpdateItemsValues()
    {
        List<string> itemsValues = new List<string>();
        itemsValues.AddRange(variables);
        // Removes only the first match, then the remaining values fill the items in list order, so
        // [A, B, C] with B current shows A then C.
        itemsValues.Remove(CurrentValue);
        for (int i = 0; i < itemsValues.Count && i < items.Count; i++)
        {
            items[i].Init(itemsValues[i]);
        }
    }

    private IEnumerator HideWithDelay()
    {
        yield return new WaitForSeconds(0.1f);
        Hide();
    }

	private void Hide()
	{
        isOpen = false;
		TweenHeight.Begin(popupBackground, 0.1f, 0);
		for (int i = 0; i < items.Count; i++)
		{
			TweenPosition.Begin(items[i].gameObject, 0.1f, Vector3.zero);
		}
		TweenAlpha.Begin(popupBackground.gameObject, 0.1f, 0);
		SwitchHeaderState();

        if (HidedPopup != null)
        {
            HidedPopup();
        }
	}
	#endregion Methods
	
	#region MonoBehaviour methods

	public void Init(List<string> variables, string defaultValue = "")
	{
        // variables needs at least one entry, because a default that is not in the list falls back
        // to variables[0].
        if (!variables.Contains(defaultValue))
        {
            defaultValue = variables[0];
        }
        this.variables.Clear();
        this.variables = new List<string>(variables);
		CurrentValue = defaultValue;
		CreateItems();
	}
    
    private void OnSelect(bool selected)
    {
        if (!selected)
        {
            // Closing waits 0.1 s after selection is lost instead of happening at once.
            StartCoroutine("HideWithDelay");
        }
    }

    private void OnClick()
    {
        if (!isOpen)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    private void SwitchHeaderState()
    {
        activePopupHeader.SetActive(isOpen);
        passivePopupHeader.SetActive(!isOpen);
    }

	/// <summary>
	/// Closing on disable means the popup comes back closed.
	/// </summary>
	private void OnDisable()
	{
		Hide();
	}
	#endregion MonoBehaviour methods
}
