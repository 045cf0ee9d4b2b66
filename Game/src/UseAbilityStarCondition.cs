/*
 * Earned when session ability uses reach the inspector-set threshold; a threshold of zero is
 * always met.
 */
using UnityEngine;


public class UseAbilityStarCondition : StarQuestConditionBase {
	[SerializeField]
	private int useAbilityTimes;

	public override bool IsDone{ 
		get {
			return StarStatisticsManager.Instance.AbilityUseTimes >= this.useAbilityTimes;
		}
	}
}
