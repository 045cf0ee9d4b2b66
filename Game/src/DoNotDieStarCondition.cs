/*
 * Earned only while the current session records zero hero deaths.
 */
using UnityEngine;


public class DoNotDieStarCondition : StarQuestConditionBase {

	public override bool IsDone{ 
        get {
			return StarStatisticsManager.Instance.DeathHeroTimes == 0;
		}
	}

}
