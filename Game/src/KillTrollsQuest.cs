/*
 * Introduces a wave with a cut scene. Activate locks the hero and input, hides the HUD and flies
 * the camera to the portal, and only that arrival starts the next wave. When the wave has fully
 * spawned, its position is marked and a dialog leads into RunQuest, which flies the camera back to
 * the hero. Movement returns on arrival, HUD and input a second later, and the quest completes
 * when the wave ends.
 */
using UnityEngine;

public class KillTrollsQuest : TutorialQuest
{
	[SerializeField]
	private Transform portalPoint;

	[SerializeField]
	private AnimationCurve cutSceneSpeedCurve;

	[SerializeField]
	private float cutSceneSpeed;

	[SerializeField]
	private HUDPanelControl hudPanel;

	/// <summary>
	/// Camera return target, read from the hero when the dialog closes.
	/// </summary>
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
		// Without a portalPoint no cut scene plays, and nothing else in this class starts the
		// wave.
		if (portalPoint != null)
		{
			SingletonMonoBehaviour<CameraManager>.Instance.PlayCutScene(new CutSceneInfo(portalPoint.position, cutSceneSpeedCurve, cutSceneSpeed, PlayForwardCutSceneDone));
		}
		hudPanel.Hide();
		base.Activate();
	}

	public override void Relese()
	{
		if (enemiesPoint != null)
		{
			SingletonMonoBehaviour<MapManager>.Instance.DestroyPoint(enemiesPoint, MapManager.PointType.Blinling);
			Object.Destroy(enemiesPoint.gameObject);
		}
		Object.Destroy(portalPoint.gameObject);
		base.Relese();
	}

	private void PlayForwardCutSceneDone(Vector3 destination)
	{
		WavesManager.OnAllSpawned += WaveSpawned;
		SingletonMonoBehaviour<WavesManager>.Instance.ManualRunNextWave();
		SingletonMonoBehaviour<CameraManager>.Instance.enabled = false;
	}

	private void PlayBackwardCutSceneDone(Vector3 destination)
	{
		HeroManager.CurrentHero.ManualLockMove = false;
		StartCoroutine("ShowHud");
	}

	private System.Collections.IEnumerator ShowHud()
	{
		// Input stays locked for this extra second after the camera has arrived.
		yield return new WaitForSeconds(1f);
		hudPanel.Show();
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
		SingletonMonoBehaviour<DialogWindowManager>.Instance.ShowDialog(DialogWindowType.TutorialDialog, iconName, PersonName, Info, RunQuest);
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
