/*
 * A tutorial Ent whose opening attack animation is the super one. Once a super hit lands, all
 * later attacks use the regular animation, and that super hit removes 75% of the target's current
 * health instead of scaled damage.
 */
using UnityEngine;

/// <summary>
/// Энт в обучении.
/// </summary>
public class EntBossTutorial : EntBoss
{
	#region static properties	
	private bool isFirstAttack = true;  /// Первая атака.
	#endregion

	#region dinamic properties
	public override string Type 
	{
		get { return EnemyBossType.Ent.ToString(); }
	}
	#endregion

    #region methods
	#region virtual methods
	protected override bool AttackProcessing(GamePerson attackPerson)
	{	
		Vector3 dir = attackPerson.Position - this.Position;
		dir.y = 0;
		this.Rotation = Quaternion.LookRotation(dir);
		
		if(this.CanAttack)
		{
			this.LastTarget = attackPerson;
			
			if(this.IsValidLastTarget && this.IsClientControlled)
			{
				// isFirstAttack is cleared only in AttackSuperHit, so the super animation repeats
				// until that hit lands on a valid target.
				Animator.Attack(this.isFirstAttack ? AttackTypeEnum.Second : AttackTypeEnum.First);
				this.AttackAnimationStarted(this.isFirstAttack ? AttackTypeEnum.Second : AttackTypeEnum.First);

				this.TurnOffAttack();
			}
			return true;
		}
		
		return false;
	}
    
    /// 2я атака.
    protected override void AttackSuperHit() 
    {
		if(this.IsValidLastTarget)
		{			
			Damage damage = this.InflictDamage(this.LastTarget);
			// This replaces the computed amount; for example, a target at 400 health takes 300.
			damage.Amount = LastTarget.Health * 0.75f;
			this.superHit.TrySetStunEffect(damage);
			this.superHit.TrySetDamagePerSecond(damage);
			
			AttackManager.Instance.Hit(damage);
			
			this.isFirstAttack = false;
			this.hitCounter ++;
			
			this.ActivateEffect(this.superAttackEffect);
		}
    }
	#endregion
	#endregion
}
