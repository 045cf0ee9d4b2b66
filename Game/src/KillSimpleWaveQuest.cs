/*
 * Starts the next wave by hand and completes when that wave ends, marking the wave's position on
 * the map when the wave reports one.
 */
using UnityEngine;

public class KillSimpleWaveQuest : TutorialQuest
{
	private Transform enemiesPoint;

	public override void Init()
	{
		SingletonMonoBehaviour<WavesManager>.Instance.ManualMode = true;
	}

	public override void Activate()
	{
		WavesManager.OnAllSpawned += WaveSpawned;
		SingletonMonoBehaviour<WavesManager>.Instance.ManualRunNextWave();
		// RunQuest runs right after the wave is started, so the marker is made only if
		// OnAllSpawned has already set enemiesPoint by then.
		RunQuest();
		base.Activate();
	}

	public override void Relese()
	{
		if (enemiesPoint != null)
		{
			SingletonMonoBehaviour<MapManager>.Instance.DestroyPoint(enemiesPoint, MapManager.PointType.Blinling);
			Object.Destroy(enemiesPoint.gameObject);
		}
		base.Relese();
	}

	private void WaveSpawned(Wave currentWave)
	{
		WavesManager.OnAllSpawned -= WaveSpawned;
		// A wave without a position gets no marker, and Relese then skips the map cleanup.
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
		SingletonMonoBehaviour<CameraManager>.Instance.enabled = true;
	}

	private void WaveEnded(Wave endedWave)
	{
		WavesManager.OnEndWave -= WaveEnded;
		Done();
	}
}
