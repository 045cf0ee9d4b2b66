/*
 * Allows the level hint only on unlocked stages while the global map is still; bonus stages use
 * the message as is, other stages insert the stage number into it.
 */
using UnityEngine;

public class LevelHintViewer : HintViewer 
{
	[SerializeField]
	private StagePointControl stagePoint;
	
	protected override bool NeedShow
	{
		get 
		{
			return stagePoint.IsUnlocked && 
					 !SingletonMonoBehaviour<UIMenuManager>.Instance.GlobalMapIsMoving && 
					 	!SingletonMonoBehaviour<UIMenuManager>.Instance.GlobalMapIsZooming;
		}
	}
	
	protected override string Message
	{
		get 
		{
			return stagePoint.Type.Equals(StageType.Bonus) ? base.Message : string.Format(base.Message, stagePoint.StageNumber);;
		}
	}
	
}
