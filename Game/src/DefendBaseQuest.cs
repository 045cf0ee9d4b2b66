/*
 * Runs a defend-the-altar tutorial step as a chain of callbacks. Activate freezes the hero, hides
 * the HUD and flies the camera to cameraDestination, and the camera's arrival starts the next wave
 * by hand. Once the wave has fully spawned, a dialog leads into RunQuest, which marks the altar,
 * shows the path, blocks stage failure and flies the camera back to the hero. That return
 * re-enables enemy attacks and input. If the altar falls, enemies freeze and a retry dialog
 * restores it; the quest completes when the wave ends.
 */
using UnityEngine;

public class DefendBaseQuest : TutorialQuest
{
	[SerializeField]
	private LightingPath path;

	[SerializeField]
	private AltarHero altar;

	[SerializeField]
	private SpawnPoint spawnPoint;

	[SerializeField]
	private Transform cameraDestination;

	[SerializeField]
	private string retryInfo;

	[SerializeField]
	private AnimationCurve cutSceneSpeedCurve;

	[SerializeField]
	private float cutSceneSpeed;

	[SerializeField]
	private HUDPanelControl hudPanel;

	/// <summary>
	/// Hero position taken in Activate; it is the return target of the backward cut scene and the
	/// spot Retry blinks the hero back to.
	/// </summary>
	private Vector3 cacheHeroPosition;

	private Transform enemyPoint;

	/// <summary>
	/// Enemies spawned while this quest listens; their ManualLockAttack is switched together on
	/// camera return, altar loss and retry, and the list is emptied when the wave ends.
	/// </summary>
	private System.Collections.Generic.List<Enemy> targets = new System.Collections.Generic.List<Enemy>();

	public override void Init()
	{
		// Manual mode keeps waves from starting until a quest calls ManualRunNextWave.
		SingletonMonoBehaviour<WavesManager>.Instance.ManualMode = true;
	}

	public override void Activate()
	{
		HeroManager.CurrentHero.StopMovement();
		HideHud();
		cacheHeroPosition = HeroManager.CurrentHero.Position;
		SingletonMonoBehaviour<CameraManager>.Instance.PlayCutScene(new CutSceneInfo(cameraDestination.position, cutSceneSpeedCurve, cutSceneSpeed, PlayForwardCutSceneDone));
		base.Activate();
	}

	public override void Relese()
	{
		if (enemyPoint != null)
		{
			SingletonMonoBehaviour<MapManager>.Instance.DestroyPoint(enemyPoint, MapManager.PointType.Blinling);
			Object.Destroy(enemyPoint.gameObject);
		}
		Object.Destroy(spawnPoint.gameObject);
		Object.Destroy(cameraDestination.gameObject);
		path.Hide();
		Object.Destroy(path.gameObject, 1f);
		base.Relese();
	}

	private System.Collections.IEnumerator ShowHud()
	{
		yield return new WaitForSeconds(0.75f);
		hudPanel.Show();
	}

	private void HideHud()
	{
		SingletonMonoBehaviour<InputManager>.Instance.LockInput = true;
		hudPanel.Hide();
	}

	private void PlayForwardCutSceneDone(Vector3 destination)
	{
		// Both handlers are attached before ManualRunNextWave, so a spawn that happens during that
		// call is still tracked.
		WavesManager.OnAllSpawned += WaveSpawned;
		WavesManager.OnSpawnEnemy += EnemySpawned;
		SingletonMonoBehaviour<WavesManager>.Instance.ManualRunNextWave();
		SingletonMonoBehaviour<CameraManager>.Instance.enabled = false;
	}

	private void PlayBackwardCutSceneDone(Vector3 destination)
	{
		foreach (Enemy target in targets)
		{
			target.ManualLockAttack = false;
		}
		SingletonMonoBehaviour<InputManager>.Instance.LockInput = false;
	}

	private void EnemySpawned(Wave currentWave, GamePerson newEnemy)
	{
		// Each enemy stays unable to attack until the camera is back on the hero. Every spawn
		// replaces enemyPoint, so it ends at the last spawned enemy's position.
		Enemy enemy = (Enemy)(object)newEnemy;
		targets.Add(enemy);
		enemy.ManualLockAttack = true;
		enemyPoint = new GameObject("enemy_point").transform;
		enemyPoint.position = newEnemy.Position;
		enemyPoint.rotation = Quaternion.identity;
		enemyPoint.localScale = Vector3.one;
	}

	private void WaveSpawned(Wave currentWave)
	{
		// Detached at once so the intro dialog opens a single time.
		WavesManager.OnAllSpawned -= WaveSpawned;
		SingletonMonoBehaviour<DialogWindowManager>.Instance.ShowDialog(DialogWindowType.TutorialDialog, iconName, PersonName, Info, RunQuest);
	}

	private void RunQuest()
	{
		WavesManager.OnEndWave += WaveEnded;
		SingletonMonoBehaviour<MapManager>.Instance.CreateBlinkingPoint(altar.gameObject);
		path.Show();
		// Blocked so that losing the altar leads to the retry dialog; WaveEnded lifts the block.
		SingletonMonoBehaviour<AdventureModeManager>.Instance.LockFailStage = true;
		AltarHero.OnAltarDestroyed += AltarDestroyed;
		SingletonMonoBehaviour<CameraManager>.Instance.PlayCutScene(new CutSceneInfo(cacheHeroPosition, cutSceneSpeedCurve, cutSceneSpeed, PlayBackwardCutSceneDone));
		SingletonMonoBehaviour<CameraManager>.Instance.enabled = true;
		StartCoroutine("ShowHud");
	}

	private void AltarDestroyed(AltarHero altar)
	{
		foreach (Enemy target in targets)
		{
			target.ManualLockAttack = true;
		}
		SingletonMonoBehaviour<DialogWindowManager>.Instance.ShowDialog(DialogWindowType.TutorialDialog, iconName, PersonName, retryInfo.Localized(), Retry);
	}

	private void Retry()
	{
		altar.Restore();
		HeroManager.CurrentHero.BlinkTo(cacheHeroPosition);
		foreach (Enemy target in targets)
		{
			target.ManualLockAttack = false;
		}
	}

	private void WaveEnded(Wave endedWave)
	{
		AltarHero.OnAltarDestroyed -= AltarDestroyed;
		WavesManager.OnSpawnEnemy -= EnemySpawned;
		WavesManager.OnEndWave -= WaveEnded;
		targets.Clear();
		SingletonMonoBehaviour<AdventureModeManager>.Instance.LockFailStage = false;
		Done();
	}
}
