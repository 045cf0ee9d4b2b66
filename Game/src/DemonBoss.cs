/*
 * A boss that heals itself from its hit callbacks: a regular hit restores 3% of MaxHealth and a
 * super hit 10% with the default values, and the super hit also plays a particle effect.
 */
using UnityEngine;

/// <summary>
/// Демон.
/// </summary>
public class DemonBoss : EnemyBoss
{	
	public override string Type
	{
		get { return EnemyBossType.Demon.ToString(); }
	}

	#region static properties
    [SerializeField]
    private float normalRegenerationKoeff = 0.03f;

	[SerializeField]//10%
	private float superRegenerationKoeff = 0.1f;

    [SerializeField]
    private ParticleSystem superAttackEffect;
	#endregion
  
    #region methods
	#region virtual methods
    protected override void AttackHit() 
    {	
        base.AttackHit();
        // The heal happens whether or not the base found a valid target, and it is truncated to
        // int; for example, MaxHealth 1010 × 0.03 = 30.3 heals 30.
        this.AddHealth((int)(this.MaxHealth * this.normalRegenerationKoeff));
    }

    protected override void AttackSuperHit() 
    {	
		base.AttackSuperHit();
		this.AddHealth((int)(this.MaxHealth * this.superRegenerationKoeff));
        this.ActivateEffect(this.superAttackEffect);
    }

	#endregion
	#endregion
}
