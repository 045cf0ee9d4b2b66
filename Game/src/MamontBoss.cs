/*
 * A boss whose super attack marks the target's position and turns it into a damage zone for
 * duration seconds. On each OnMinuteTick, a timer hits the first hero within rangeDestruction of
 * that spot, and the timeout stops the timer. A particle effect plays above the spot.
 */
using UnityEngine;

/// <summary>
/// Мамонт.
/// </summary>
public class MamontBoss : EnemyBoss
{
	#region static properties
    [SerializeField]
    private float rangeDestruction = 10f;
    
    [SerializeField]
    private float duration = 4f;
	
    [SerializeField]
    private ParticleSystem normalAttackEffect;
	
	[SerializeField]
	private ParticleSystem superAttackEffect;
	#endregion

	/// <summary>
	/// Fixed when the super hit lands, so the zone stays where the target stood even if the target
	/// moves away.
	/// </summary>
	private Vector3 lastPositionTarget;
	
	private Timer superHitTimer; ///отслеживал локализацию последнего удара
	private Timer SuperHitTimer
	{
		get { return this.superHitTimer ?? (this.superHitTimer = TimerManager.Instance.GetTimer(this.gameObject, false)); }
	}
	
	#region dinamic properties
	public override string Type
	{
		get { return EnemyBossType.Mamont.ToString(); }
	}
	#endregion
	
    #region methods
	#region virtual methods
    protected override void AttackSuperHit() 
    {	
		if(this.IsValidLastTarget)
		{
			this.lastPositionTarget = this.LastTarget.Position;
			this.ActivateSuperHit();
			this.hitCounter ++;
		}
    }

    private void ActivateSuperHit()
    {	
		// Each handler is removed before being added, so repeated super hits leave one
		// subscription per handler.
		this.SuperHitTimer.OnMinuteTick -= this.SuperHitTick;
		this.SuperHitTimer.OnMinuteTick += this.SuperHitTick;
    
		this.SuperHitTimer.OnTimeOutTick -= this.EndSuperHit;
		this.SuperHitTimer.OnTimeOutTick += this.EndSuperHit;
		this.SuperHitTimer.StartTimer(this.duration);
        
        // The effect is lifted 7 units above the marked position.
        this.superAttackEffect.transform.position = new Vector3(this.lastPositionTarget.x, this.lastPositionTarget.y + 7, this.lastPositionTarget.z);
        this.ActivateEffect(this.superAttackEffect);
    }
    
    private void SuperHitTick()
    {
		var heroes = HeroManager.Instance.GetHeroesInRange(this.lastPositionTarget, this.rangeDestruction);
		if(heroes.Count > 0) this.LastTarget = heroes[0];
        if(this.IsValidLastTarget)
        {			
			Damage damage = this.InflictDamage(this.LastTarget);
            // Each tick is a full super-hit damage instance, including its own stun roll.
            damage.Amount *= this.superHit.DamageMultiplier;
            this.superHit.TrySetStunEffect(damage);
            this.superHit.TrySetDamagePerSecond(damage);
			
			AttackManager.Instance.Hit(damage);
        }
    }
    
    private void EndSuperHit(Timer timer)
    {
		this.SuperHitTimer.StopTimer();
    }
	#endregion
	#endregion
}
