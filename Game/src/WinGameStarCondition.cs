using UnityEngine;


/// <summary>
/// Earned only when the stored session result is exactly Win.
/// </summary>
public class WinGameStarCondition : StarQuestConditionBase {

	public override bool IsDone{ 
        get {
			return StarStatisticsManager.Instance.IsGameResultEquals(GameResultEnum.Win);
		}
	}

}
