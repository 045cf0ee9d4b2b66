/*
 * Shows the star hint only while the stage point is locked, needs at least one star and the global
 * map is neither moving nor zooming, putting the star count into the base message.
 */
using UnityEngine;

public class BridgeHintViewer : HintViewer
{
	[SerializeField]
	private BorderStaegPointControl stagePoint;
	
	protected override bool NeedShow
	{
		get
		{
			return !stagePoint.IsUnlocked &&
				stagePoint.NeedStars > 0 &&
				!SingletonMonoBehaviour<UIMenuManager>.Instance.GlobalMapIsMoving &&
				!SingletonMonoBehaviour<UIMenuManager>.Instance.GlobalMapIsZooming;
		}
	}
	
	protected override string Message
	{
		get
		{
			return string.Format(base.Message, stagePoint.NeedStars);
		}
	}
}
