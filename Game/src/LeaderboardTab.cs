/*
 * Abstract leaderboard tab with a type; subclasses fill content in Init, while Show and Hide play
 * the content tween forward or back.
 */
using UnityEngine;
using System;

public abstract class LeaderboardTab : MonoBehaviour 
{
	[SerializeField]
	private LeaderboardType type;
	
	[SerializeField]
	private TweensPlayer content;

	public abstract void Init();
	
	
	public LeaderboardType Type
	{
		get { return type; }
	}
	
	public virtual void Show()
	{
		content.PlayForward();
	}
	
	public virtual void Hide()
	{
		content.PlayReverse();
	}
}
