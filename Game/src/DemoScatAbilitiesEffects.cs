using UnityEngine;

/// <summary>
/// Gives a DemoShooter a second projectile: besides the inherited normal shot, OnCustomOneCall
/// fires a pooled super shot from shotPivot at the target, with this shooter as the damage source.
/// </summary>
public class DemoScatAbilitiesEffects : DemoShooter
{
	#region public fields
	
	[SerializeField] private DemoShotObject superShotEffect;
	#endregion

	#region Mono behaviour
	
	protected override void Start()
	{
		base.Start();
		// base.Start hooks the normal shot, so this handler adds to it instead of replacing it.
		Animator.OnCustomOneCall += AttackSuperHit;
	}
	#endregion
	
	#region Shot
	
	private void AttackSuperHit()
	{
		var shotObject = ObjectPoolController.Instantiate(superShotEffect.gameObject).GetComponent<DemoShotObject>();
		
		shotObject.Position = shotPivot.position;
		
		var damage = new Damage(this, target, DamageTypeEnum.Physics, 0,null, null);
		shotObject.Init(damage);
		
		shotObject.StartFlight();
	}
	
	#endregion
}
