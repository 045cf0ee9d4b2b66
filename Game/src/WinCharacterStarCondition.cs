using UnityEngine;


/// <summary>
/// Earned when the session hero class shares any flag bit with the inspector-set class.
/// </summary>
public class WinCharacterStarCondition : StarQuestConditionBase {
    [SerializeField]
    private CharacterClassEnum characterType;

	public override bool IsDone{ 
		get {
			return StarStatisticsManager.Instance.IsCharacterClassEquals( characterType );
		}
	}

}
