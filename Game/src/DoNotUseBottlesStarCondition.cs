/*
 * Earned only while the current session records zero bottle uses.
 */
using UnityEngine;


public class DoNotUseBottlesStarCondition : StarQuestConditionBase {

	public override bool IsDone{ 
        get {
			return StarStatisticsManager.Instance.BottleUseTimes == 0;
		}
	}

}
