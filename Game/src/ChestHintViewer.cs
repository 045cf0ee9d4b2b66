/*
 * Allows the chest hint only while the chest stays locked and the global map is neither moving nor
 * zooming.
 */
using UnityEngine;

public class ChestHintViewer : HintViewer 
{
	[SerializeField]
	private BonusStagePointControl stagePoint;
	
	protected override bool NeedShow
	{
		get 
		{
			return !stagePoint.ChestUnlocked && 
				!SingletonMonoBehaviour<UIMenuManager>.Instance.GlobalMapIsMoving && 
					!SingletonMonoBehaviour<UIMenuManager>.Instance.GlobalMapIsZooming;
		}
	}
}
