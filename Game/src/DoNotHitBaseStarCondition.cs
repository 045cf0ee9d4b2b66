/*
 * Earned only if no altar hit was recorded this session.
 */
using UnityEngine;


public class DoNotHitBaseStarCondition : StarQuestConditionBase {

	public override bool IsDone{ 
        get {
			return !StarStatisticsManager.Instance.IsBaseDamaged;
		}
	}

}
