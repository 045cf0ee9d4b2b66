/*
 * Tours the camera over the points array before a wave fight. Activate locks hero and input,
 * starts the next wave, hides the HUD and flies to the first point. Each arrival looks up the
 * following point and flies there after 1.5 seconds. After the last point the camera lock is
 * lifted, the camera manager is disabled and a dialog leads into RunQuest. RunQuest marks the wave
 * and flies back to the hero, and that return frees movement, with HUD and input back a second
 * later.
 */
using UnityEngine;

public class KillWaveQuest : TutorialQuest
{
	[SerializeField]
	private Transform[] points;

	[SerializeField]
	private AnimationCurve cutSceneSpeedCurve;

	[SerializeField]
	private float cutSceneSpeed;

	private Vector3 respawnHeroPosition;

	private Transform enemiesPoint;

	public override void Init()
	{
		SingletonMonoBehaviour<WavesManager>.Instance.ManualMode = true;
	}

	public override void Activate()
	{
		HeroManager.CurrentHero.ManualLockMove = true;
		SingletonMonoBehaviour<InputManager>.Instance.LockInput = true;
		WavesManager.OnAllSpawned += WaveSpawned;
		SingletonMonoBehaviour<WavesManager>.Instance.ManualRunNextWave();
		// Held for the whole tour and cleared once the last point is reached.
		SingletonMonoBehaviour<CameraManager>.Instance.ManualLock = true;
		SingletonMonoBehaviour<CameraManager>.Instance.PlayCutScene(new CutSceneInfo(GetNextPoint(Vector3.zero), cutSceneSpeedCurve, cutSceneSpeed, PlayForwardCutSceneDone));
		SingletonMonoBehaviour<UIGameManager>.Instance.GamePanel.HidehHUD();
		base.Activate();
	}

	public override void Relese()
	{
		if (enemiesPoint != null)
		{
			SingletonMonoBehaviour<MapManager>.Instance.DestroyPoint(enemiesPoint, MapManager.PointType.Blinling);
			Object.Destroy(enemiesPoint.gameObject);
		}
		foreach (Transform point in points)
		{
			Object.Destroy(point.gameObject);
		}
		base.Relese();
	}

	private void PlayBackwardCutSceneDone(Vector3 destination)
	{
		HeroManager.CurrentHero.ManualLockMove = false;
		StartCoroutine("ShowHud");
	}

	/// <summary>
	/// Vector3.zero is both the start input and the "no more points" result. With points at A, B
	/// and C, zero gives A, A gives B, B gives C, and C gives zero. An empty array or a position
	/// that is not among the points also gives zero, and a point placed exactly at the origin reads
	/// as the end.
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
		// Vector3.Equals compares components exactly, so the tour continues only if destination is
		// exactly a point's position; otherwise it ends here.
		Vector3 nextPoint = GetNextPoint(destination);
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

	/// <summary>
	/// Pauses 1.5 seconds, then plays the next leg with PlayForwardCutSceneDone as its callback
	/// again, looping until GetNextPoint returns zero.
	/// </summary>
	private System.Collections.IEnumerator DelayStartCutScene(Vector3 destination)
	{
		yield return new WaitForSeconds(1.5f);
		SingletonMonoBehaviour<CameraManager>.Instance.PlayCutScene(new CutSceneInfo(destination, cutSceneSpeedCurve, cutSceneSpeed, PlayForwardCutSceneDone));
	}

	private System.Collections.IEnumerator ShowHud()
	{
		yield return new WaitForSeconds(1f);
		SingletonMonoBehaviour<UIGameManager>.Instance.GamePanel.ShowhHUD();
		SingletonMonoBehaviour<InputManager>.Instance.LockInput = false;
	}

	private void WaveSpawned(Wave currentWave)
	{
		WavesManager.OnAllSpawned -= WaveSpawned;
		if (currentWave.WavePosition.HasValue)
		{
			enemiesPoint = new GameObject("enemies_point").transform;
			enemiesPoint.position = currentWave.WavePosition.Value;
			enemiesPoint.rotation = Quaternion.identity;
			enemiesPoint.localScale = Vector3.one;
		}
	}

	private void RunQuest()
	{
		WavesManager.OnEndWave += WaveEnded;
		if (enemiesPoint != null)
		{
			SingletonMonoBehaviour<MapManager>.Instance.CreateBlinkingPoint(enemiesPoint.gameObject);
		}
		respawnHeroPosition = HeroManager.CurrentHero.Position;
		SingletonMonoBehaviour<CameraManager>.Instance.PlayCutScene(new CutSceneInfo(respawnHeroPosition, cutSceneSpeedCurve, cutSceneSpeed, PlayBackwardCutSceneDone));
		SingletonMonoBehaviour<CameraManager>.Instance.enabled = true;
	}

	private void WaveEnded(Wave endedWave)
	{
		WavesManager.OnEndWave -= WaveEnded;
		Done();
	}
}
