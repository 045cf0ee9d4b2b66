/*
 * Shows the daily quest hint while the task info is shown, filling the localized format with the
 * quest description and progress such as "(2/5)".
 */
using UnityEngine;

public class DailyQuestHintViewer : HintViewer 
{
	[SerializeField]
	private DailyTaskInfo dailyTaskInfo;
	
	protected override bool NeedShow
	{
		get 
		{
			return dailyTaskInfo.IsShow;
		}
	}
	
	protected override string Message
	{
		get 
		{
			DailyQuest currentQuest = dailyTaskInfo.CurrentQuest;
			return string.Format(base.Message, currentQuest.Description, "(" +  currentQuest.CurrentProgress + "/" + currentQuest.TargetProgress + ")");
		}
	}
	
}
