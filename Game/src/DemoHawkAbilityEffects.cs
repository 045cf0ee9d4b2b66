/*
 * Adds the Hawk's projectile attacks on top of the inherited ability particles: OnCustomTwoCall
 * fires a normal bullet and OnCustomOneCall fires an explosive one. Each shot takes an instance of
 * its template from ObjectPoolController, places it at shotPivot, and gives it a Damage record
 * from this object's GamePerson to the serialized target. It then starts the shot's flight.
 */
using UnityEngine;

public class DemoHawkAbilityEffects : DemoHeroAbilityEffects
{
	#region public fields

	[SerializeField] private DemoShotObject bulletTemplate;
	[SerializeField] private DemoShotObject explosiveBulletTemplate;
	[SerializeField] private Transform shotPivot;
	[SerializeField] private GamePerson target;

	#endregion

	#region Mono behaviour

	protected override void Start()
	{
		// base.Start registers the three ability particle handlers, so it must still run.
		base.Start();
		GamePersonAnimation.OnCustomTwoCall += NormalShot;
		GamePersonAnimation.OnCustomOneCall += ExplosiveBulletShot;
	}
	#endregion

	#region Shot

	private void NormalShot()
	{
		var shotObject = ObjectPoolController.Instantiate(bulletTemplate.gameObject).GetComponent<DemoShotObject>();

		shotObject.Position = shotPivot.position;

		var damage = new Damage(gameObject.GetComponent<GamePerson>(), target, DamageTypeEnum.Physics, 0,null, null);
		shotObject.Init(damage);

		shotObject.StartFlight();
	}

	private void ExplosiveBulletShot()
	{
		var shotObject = ObjectPoolController.Instantiate(explosiveBulletTemplate.gameObject).GetComponent<DemoShotObject>();
		
		shotObject.Position = shotPivot.position;
		
		var damage = new Damage(gameObject.GetComponent<GamePerson>(), target, DamageTypeEnum.Physics, 0, null, null);
		shotObject.Init(damage);

		shotObject.StartFlight();
	}

	#endregion
}
