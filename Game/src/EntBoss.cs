/*
 * A boss that periodically speeds up its own health regeneration. A lazily created timer fires one
 * second after Start and then every intervalPassiveAbility seconds; each time, it adds a
 * regeneration-speed effect and plays its particle. Super hits also play their own effect.
 */
using UnityEngine;

/// <summary>
/// Энт.
/// </summary>
public class EntBoss : EnemyBoss
{
	#region static properties
    [SerializeField]
	protected int multiplier = 2;

    [SerializeField]
    protected float durationEffect = 10f;

    [SerializeField]
    protected float intervalPassiveAbility = 30f;	

    [SerializeField]
    protected ParticleSystem passiveAbilityEffect;
	[SerializeField]
	protected ParticleSystem superAttackEffect;
	#endregion
  
	/// Тймер пассивной способности.
	private Timer passiveAbilityTimer;
    /// Таймер пассивной способности.
	private Timer PassiveTimer
	{
		// Created from TimerManager for this object on first access; Death destroys it and clears
		// the field.
		get { return this.passiveAbilityTimer ?? (this.passiveAbilityTimer = TimerManager.Instance.GetTimer(this.gameObject, false)); }
	}

	#region dinamic properties
	public override string Type
	{
		get { return EnemyBossType.Ent.ToString(); }
	}
	#endregion
	
    #region methods
	#region virtual methods
    protected override void Start () 
	{
		this.PassiveTimer.StartTimer(1f);
		this.PassiveTimer.OnTimeOutTick += this.ActivatePassiveAbility;
	}

	/// Пассивная способность.
    protected virtual void ActivatePassiveAbility(Timer timer)
    {
        // Restarting the timer inside its own timeout handler is what makes the ability repeat,
        // for example at 1 s, 31 s and 61 s with the default 30 s interval.
        timer.StartTimer(this.intervalPassiveAbility);
		
		EffectHealthRegenerationSpeed effect = new EffectHealthRegenerationSpeed(this.durationEffect, this.multiplier);
		this.EffectsContainer.Add(effect);
		this.ActivateEffect(this.passiveAbilityEffect);
    }

    protected override void AttackSuperHit() 
    {	
		base.AttackSuperHit();
        this.ActivateEffect(this.superAttackEffect);
    }
    

    protected override void Death ()
    {
        base.Death();
        DestroyObject(this.passiveAbilityTimer);
		this.passiveAbilityTimer = null;
    }
	#endregion
	#endregion
}
