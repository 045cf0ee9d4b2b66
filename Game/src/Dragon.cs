/*
 * An enemy whose default attacks may slow the target. The chance is rolled when the attack
 * animation starts and stored in a flag, and InflictDamage reads that flag later to add a slowdown
 * effect to the damage.
 */
using UnityEngine;

/// <summary>
/// Дракон.
/// </summary>
public class Dragon : Enemy
{	
    [SerializeField]
    private float attackSpeedSlowdown = 0.5f;

    [SerializeField]
    private float movementSlowdown = 0.5f;

    [SerializeField]
    private float slowdownChance = 0.25f;

    [SerializeField]
    private float slowdownDuration = 5f;
	
	private bool isSlowdownEffect;
	
	public override string Type
	{
		get { return EnemyType.Dragon.ToString(); }
	}

    #region methods
	#region virtual methods

	protected override bool AttackProcessing(GamePerson attackPerson)
	{	
		if(this.ManualLockAttack) return false;
		
		Vector3 dir = attackPerson.Position - this.Position;
		// Zeroing y keeps the turn horizontal, so the dragon only yaws toward targets above or
		// below it.
		dir.y = 0;
		this.Rotation = Quaternion.LookRotation(dir);
		
		if(this.CanAttack)
		{
			this.LastTarget = attackPerson;
			
			if(this.IsValidLastTarget && this.IsClientControlled)
			{
				// With slowdownChance 0.25, about one attack in four sets the flag, and it keeps
				// that value until the next roll.
				this.isSlowdownEffect = Random.Range(0f, 1f) < this.slowdownChance;	
				Animator.Attack(AttackTypeEnum.Default);
				this.TurnOffAttack();
				
				this.AttackAnimationStarted(AttackTypeEnum.Default);
			}
			return true;
		}
		
		return false;
	}
	
    protected override Damage InflictDamage(GamePerson target) 
	{		
		Damage damage = base.InflictDamage(target);
        if(this.isSlowdownEffect) damage.Effects.Add(new EffectDragonSlowdown(this.slowdownDuration, this.attackSpeedSlowdown, this.movementSlowdown));
		return damage;
	}
 	#endregion
	#endregion	
}
