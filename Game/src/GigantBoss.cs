/*
 * A boss whose super attack strikes the first hero found within superAttackRange of itself,
 * otherwise keeping its current target. Both attack types play particle effects, and the super
 * effect is driven by a separate animation event subscribed in Start.
 */
using UnityEngine;

/// <summary>
/// Гигант.
/// </summary>
public class GigantBoss : EnemyBoss
{
	#region static properties
	[SerializeField]
	private float superAttackRange = 15f;

    [SerializeField]
    private ParticleSystem superAttackEffect;
	
	[SerializeField]
	private ParticleSystem normalAttackEffect;
	#endregion
    
	#region dinamic properties
	public override string Type
	{
		get { return EnemyBossType.Gigant.ToString(); }
	}
	#endregion
	
    #region methods
	#region virtual methods
    protected override void Start()
    {
        base.Start();
        this.Animator.OnCustomOneCallEffect -= this.ActivateSuperAttackEffect;
        // Removing the handler before adding it keeps a single subscription.
        this.Animator.OnCustomOneCallEffect += this.ActivateSuperAttackEffect;
    }
    
    protected override void AttackSuperHit() 
    {	
		var heroes = HeroManager.Instance.GetHeroesInRange(this.Position, this.superAttackRange);
		// The radius, 15 units by default, is measured from the boss rather than from the previous
		// target.
		if(heroes.Count > 0) this.LastTarget = heroes[0];
        if(this.IsValidLastTarget)
        {
            Damage damage = this.InflictDamage(this.LastTarget);
            damage.Amount *= this.superHit.DamageMultiplier;
            this.superHit.TrySetStunEffect(damage);
            this.superHit.TrySetDamagePerSecond(damage);
			
			AttackManager.Instance.Hit(damage);
			
			this.hitCounter ++;
        }
    }
    
    protected virtual void ActivateSuperAttackEffect() 
    {	
		this.ActivateEffect(this.superAttackEffect);
    }

    protected override void AttackHit() 
    {	
        base.AttackHit();
        this.ActivateEffect(this.normalAttackEffect);
    }
	#endregion
	#endregion
}
