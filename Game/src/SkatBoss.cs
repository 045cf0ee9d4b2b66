/*
 * A boss that strikes back whenever it is hit and fires a separate projectile for its super
 * attack. On the client-controlled instance, each incoming hit first sends passiveDamageAmount of
 * magic damage to the aggressor, and the hit itself then goes through the base damage path.
 */
using UnityEngine;

/// <summary>
/// Скат (бизон).
/// </summary>
public class SkatBoss : EnemyBoss
{
	#region static properties
	[SerializeField]
	private ShotObject superShotTemplate;	/// Снаряд для суперудара.
	
	[SerializeField]//passive
	private float passiveDamageAmount = 20f;
	#endregion
    
	#region dinamic properties
	public override string Type
	{
		get { return EnemyBossType.Skat.ToString(); }
	}
	#endregion
	
    #region methods
	#region virtual methods
    public override float TakeDamage(DamageInfo damageInfo)
    {
		if(this.IsClientControlled)
		{
			//Урон пассивной ауры
			System.Collections.Hashtable arguments = new System.Collections.Hashtable();
			arguments.Add("passive", true);
			arguments.Add("forced", true);
			// The returned damage does not depend on the incoming amount: a hit of 5 and a hit of
			// 500 both send back 20 by default, tagged with the passive and forced arguments.
			AttackManager.Instance.Hit(new Damage(this, damageInfo.Aggressor, DamageTypeEnum.Magic, this.passiveDamageAmount, null, null, new System.Collections.Generic.List<EffectBase>(), arguments));
			
			return base.TakeDamage(damageInfo);
		}
		
		return 0f;
    }
    
    protected override void AttackSuperHit() 
    {	
        if(this.IsValidLastTarget && this.superShotTemplate != null)
        {
			Damage damage = this.InflictDamage(this.LastTarget);
            damage.Amount *= this.superHit.DamageMultiplier;
            this.regularHit.TrySetStunEffect(damage);
            this.regularHit.TrySetDamagePerSecond(damage);

		    // Uses superShotTemplate rather than the regular shot and launches it from shotPivot.
		    ShotObject shotObject = ObjectPoolController.Instantiate(this.superShotTemplate.gameObject).GetComponent<ShotObject>();
            shotObject.Position = this.shotPivot.position;
			shotObject.Init(damage);
            shotObject.StartFlight();
			
			this.hitCounter ++;
        }
    }
	#endregion
	#endregion
}
