/*
 * Tab button that, when clicked, broadcasts its type through the static OnTabClicked action, to
 * which LeaderboardPanelControl responds by showing the matching button and hiding the rest. Show
 * and Hide toggle the selector tween together with the linked tab, and Start begins deselected.
 */
using UnityEngine;
using System;

public class LeaderboardTabButton : MonoBehaviour 
{
	public static Action<LeaderboardType> OnTabClicked;
	
	[SerializeField]
	private LeaderboardType type;
	
	[SerializeField]
	private LeaderboardTab tab;
	
	[SerializeField]
	private TweensPlayer selector;
	
	[SerializeField]
	private UIButton button;
	
	[SerializeField]
	private UILabel[] titles;

	
	private void Start()
	{
		Unselected();
		button.onClick.Add(new EventDelegate(OpenTab));
	}
	
	private void OpenTab()
	{
		AudioManager.PlayGUIsound(GuiSounds.Click);
		if(OnTabClicked != null)
		{
			OnTabClicked(type);
		}
	}
	
	private void Selected()
	{
		selector.PlayForward();
	}
	
	private void Unselected()
	{
		selector.PlayReverse();
	}
	
	public LeaderboardType Type
	{
		get { return type; }
	}
	
	public LeaderboardTab Tab
	{
		get { return tab; }
	}

	public void SetTitle(string text)
	{
		foreach(var label in titles)
		{
			label.text = text;
		}
	}
	
	public virtual void Show()
	{
		Selected();
		tab.Show();
	}
	
	public virtual void Hide()
	{
		Unselected();
		tab.Hide();
	}
}
