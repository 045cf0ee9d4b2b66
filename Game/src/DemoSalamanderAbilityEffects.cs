/*
 * Adds the Salamander's attacks to the inherited ability particles. OnCustomOneCall launches a
 * pooled fireball from shotPivot carrying a Damage record aimed at the serialized target.
 * OnCustomThreeCall spawns a pooled meteor rain at the target's position and activates it.
 */
using UnityEngine;

public class DemoSalamanderAbilityEffects : DemoHeroAbilityEffects
{
	#region public fields

	[SerializeField] private DemoShotObject fireBallTemplate;
	[SerializeField] private Transform shotPivot;
	[SerializeField] private GamePerson target;
	
	[SerializeField] private MeteorRainGamePlayEffect meteorsTempalte;
	#endregion

	#region Mono behaviour

	protected override void Start()
	{
		base.Start();
		// The field is read directly here. It is non-null only because base.Start has already gone
		// through the caching property, so these lines must stay after base.Start.
		gamePersonAnimation.OnCustomOneCall += FireBallActivate;
		gamePersonAnimation.OnCustomThreeCall += ActivateMeteorRain;
	}
	#endregion

	#region Shot

	private void FireBallActivate()
	{
		var shotObject = ObjectPoolController.Instantiate(fireBallTemplate.gameObject).GetComponent<DemoShotObject>();
		
		shotObject.Position = shotPivot.position;
		
		var damage = new Damage(gameObject.GetComponent<GamePerson>(), target, DamageTypeEnum.Physics, 0, null, null);
		shotObject.Init(damage);
		
		shotObject.StartFlight();
	}


	private void ActivateMeteorRain()
	{
		var meteorRain = ObjectPoolController.Instantiate(meteorsTempalte.gameObject, target.Position, Quaternion.identity).GetComponent<MeteorRainGamePlayEffect>();
		meteorRain.ActivateEffect();
	}

	#endregion
	
}
