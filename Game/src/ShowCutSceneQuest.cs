/*
 * Gives a camera tour of the level and then hands control to the player. Activate locks hero and
 * input, starts the next wave, hides the HUD and flies to the first point, pausing 1.5 seconds
 * between points. After the last point a dialog leads into RunQuest, which flies the camera back
 * to the hero. That arrival restores movement, HUD and input, turns manual wave mode off and
 * completes the quest.
 */
using UnityEngine;

public class ShowCutSceneQuest : TutorialQuest
{
	[SerializeField]
	private Transform[] points;

	[SerializeField]
	private AnimationCurve cutSceneSpeedCurve;

	[SerializeField]
	private float cutSceneSpeed;

	[SerializeField]
	private HUDPanelControl hudPanel;

	public override void Init()
	{
		SingletonMonoBehaviour<WavesManager>.Instance.ManualMode = true;
	}

	public override void Activate()
	{
		HeroManager.CurrentHero.ManualLockMove = true;
		SingletonMonoBehaviour<InputManager>.Instance.LockInput = true;
		SingletonMonoBehaviour<WavesManager>.Instance.ManualRunNextWave();
		SingletonMonoBehaviour<CameraManager>.Instance.ManualLock = true;
		SingletonMonoBehaviour<CameraManager>.Instance.PlayCutScene(new CutSceneInfo(GetNextPoint(Vector3.zero), cutSceneSpeedCurve, cutSceneSpeed, PlayForwardCutSceneDone));
		hudPanel.Hide();
		base.Activate();
	}

	public override void Relese()
	{
		foreach (Transform point in points)
		{
			Object.Destroy(point.gameObject);
		}
		base.Relese();
	}

	/// <summary>
	/// Vector3.zero marks both the start and the end of the tour. Zero gives the first point and
	/// each point gives the one after it. The last point, a position that is not among the points,
	/// or an empty array gives zero.
	/// </summary>
	private Vector3 GetNextPoint(Vector3 currentPoint)
	{
		if (currentPoint.Equals(Vector3.zero))
		{
			return (points.Length > 0) ? points[0].position : Vector3.zero;
		}
		for (int i = 0; i < points.Length; i++)
		{
			if (currentPoint.Equals(points[i].position))
			{
				return (i < points.Length - 1) ? points[i + 1].position : Vector3.zero;
			}
		}
		return Vector3.zero;
	}

	private void PlayForwardCutSceneDone(Vector3 destination)
	{
		Vector3 nextPoint = GetNextPoint(destination);
		// The tour keeps going only while the reported destination matches a point exactly.
		if (nextPoint.Equals(Vector3.zero))
		{
			SingletonMonoBehaviour<CameraManager>.Instance.ManualLock = false;
			SingletonMonoBehaviour<CameraManager>.Instance.enabled = false;
			SingletonMonoBehaviour<DialogWindowManager>.Instance.ShowDialog(DialogWindowType.TutorialDialog, iconName, PersonName, Info, RunQuest);
		}
		else
		{
			StartCoroutine("DelayStartCutScene", nextPoint);
		}
	}

	private System.Collections.IEnumerator DelayStartCutScene(Vector3 destination)
	{
		yield return new WaitForSeconds(1.5f);
		SingletonMonoBehaviour<CameraManager>.Instance.PlayCutScene(new CutSceneInfo(destination, cutSceneSpeedCurve, cutSceneSpeed, PlayForwardCutSceneDone));
	}

	private void RunQuest()
	{
		SingletonMonoBehaviour<CameraManager>.Instance.PlayCutScene(new CutSceneInfo(HeroManager.CurrentHero.Position, cutSceneSpeedCurve, cutSceneSpeed, PlayBackwardCutSceneDone));
		SingletonMonoBehaviour<CameraManager>.Instance.enabled = true;
	}

	private void PlayBackwardCutSceneDone(Vector3 destination)
	{
		HeroManager.CurrentHero.ManualLockMove = false;
		hudPanel.Show();
		SingletonMonoBehaviour<InputManager>.Instance.LockInput = false;
		// With manual mode off, later waves no longer wait for a quest to start them.
		SingletonMonoBehaviour<WavesManager>.Instance.ManualMode = false;
		Done();
	}
}
