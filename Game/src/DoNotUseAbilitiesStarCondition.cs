/*
 * Earned only while the current session counts zero ability activations.
 */
using UnityEngine;


public class DoNotUseAbilitiesStarCondition : StarQuestConditionBase {

	public override bool IsDone{ 
        get {
			return StarStatisticsManager.Instance.AbilityUseTimes == 0;
		}
	}

}
