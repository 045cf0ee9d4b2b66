/*
 * A minimal GamePerson for the demo that fires a pooled shot at a fixed serialized target each
 * time its GamePersonAnimation raises OnAttackHitRunned. Its GamePerson overrides report a hero
 * and pick the first candidate as movement target. They also make info display and
 * self-destruction do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DemoShooter : GamePerson
{
	#region public fields
	[SerializeField] protected GamePerson target;
	#endregion

	#region private fields

	private GamePersonAnimation animator;
	#endregion

	#region Properties

	protected GamePersonAnimation Animator
	{
		get
		{
			return animator ?? (animator = GetComponent<GamePersonAnimation>());
		}
	}

	#endregion

	#region Mono behaviour
	protected override void Start()
	{
		Animator.OnAttackHitRunned += ShotActivate;
	}

	protected override void ShowInfo(string text, Hashtable properties) {	}
	#endregion

	#region GamePerson's implementation

	public override PersonType PersonType
	{
		get
		{
			return PersonType.Hero;
		}
	}

	public override GamePerson GetMovementTarget(List<GamePerson> targets)
	{
		// Expects a non-empty list; the order of the targets alone decides the choice.
		return targets[0];
	}

	public override void DestroySelf()
	{
	}
	#endregion

	#region Shot

	protected virtual void ShotActivate()
	{
		var shotObject = ObjectPoolController.Instantiate(shotTemplate.gameObject).GetComponent<ShotObject>();

		shotObject.Position = shotPivot.position;

		// Damage amount is 0 and the source is this shooter.
		var damage = new Damage(this, target, DamageTypeEnum.Physics, 0, null, null);
		shotObject.Init(damage);

		shotObject.StartFlight();
	}
	#endregion
}
