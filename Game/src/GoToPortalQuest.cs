/*
 * Walks the player to a portal. Init turns automatic hero spawning off, so Activate spawns the
 * hero itself, locks input and opens a dialog. Closing the dialog unlocks input, marks the portal,
 * shows the path and arms the sensor. The first object entering the sensor completes the quest,
 * and Relese clears the scene objects and turns spawning back on.
 */
using UnityEngine;

public class GoToPortalQuest : TutorialQuest
{
	[SerializeField]
	private LightingPath path;

	[SerializeField]
	private Transform portalPoint;

	[SerializeField]
	private CollisionTrigger sensor;

	public override void Init()
	{
		SingletonMonoBehaviour<HeroManager>.Instance.OffSpawnByStartGame();
		SingletonMonoBehaviour<HeroManager>.Instance.OffAutoRespawn();
	}

	public override void Activate()
	{
		// The sensor stays off until RunQuest, so entering it while the dialog is open does not
		// finish the quest.
		sensor.Deactivate();
		SingletonMonoBehaviour<HeroManager>.Instance.SpawnHero(null);
		SingletonMonoBehaviour<InputManager>.Instance.LockInput = true;
		SingletonMonoBehaviour<DialogWindowManager>.Instance.ShowDialog(DialogWindowType.TutorialDialog, iconName, PersonName, Info, RunQuest);
		base.Activate();
	}

	public override void Relese()
	{
		SingletonMonoBehaviour<MapManager>.Instance.DestroyPoint(portalPoint, MapManager.PointType.Blinling);
		Object.Destroy(portalPoint.gameObject);
		path.Hide();
		Object.Destroy(path.gameObject, 1f);
		sensor.Reset();
		sensor.Deactivate();
		Object.Destroy(sensor.gameObject);
		SingletonMonoBehaviour<HeroManager>.Instance.OnSpawnByStartGame();
		SingletonMonoBehaviour<HeroManager>.Instance.OnAutoRespawn();
		base.Relese();
	}

	private void RunQuest()
	{
		SingletonMonoBehaviour<InputManager>.Instance.LockInput = false;
		SingletonMonoBehaviour<MapManager>.Instance.CreateBlinkingPoint(portalPoint.gameObject);
		path.Show();
		sensor.OnEnter += SensorAlert;
		sensor.Activate();
	}

	private void SensorAlert(GameObject sacrifice)
	{
		sensor.OnEnter -= SensorAlert;
		Done();
	}
}
