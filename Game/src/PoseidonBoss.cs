/*
 * A boss that periodically shields itself. A lazily created timer fires one second after Start and
 * then every intervalPassiveAbility seconds; each time, it adds a damage shield and restarts its
 * particle, and removing the shield stops the particle. OnStartPassiveAbility and
 * OnEndPassiveAbility let other code follow the shield. Super hits also play an effect at the
 * target before dealing the base damage.
 */
using System;
using UnityEngine;

/// <summary>
/// Посейдон.
/// </summary>
public class PoseidonBoss : EnemyBoss
{
	#region static properties
	[SerializeField]
	private int capacityDamage = 2000;

    [SerializeField]
    private float durationEffect = 15;

    [SerializeField]
    private float intervalPassiveAbility = 45;
	
	[SerializeField]
	private ParticleSystem passiveAbilityEffect;

	[SerializeField]
	private ParticleSystem superAttackEffect;
	#endregion

	/// Таймер пассивной способности.
	private Timer passiveAbilityTimer;

	#region dinamic properties
	public event Action OnStartPassiveAbility;
	public event Action OnEndPassiveAbility;

	private Timer PassiveTimer
	{
		get { return this.passiveAbilityTimer ?? (this.passiveAbilityTimer = TimerManager.Instance.GetTimer(this.gameObject, false)); }
	}
	
	public override string Type
	{
		get { return EnemyBossType.Poseidon.ToString(); }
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
    private void ActivatePassiveAbility(Timer timer)
    {
        timer.StartTimer(this.intervalPassiveAbility);
		
		// With the default values, each shield is created with a 15 s duration and a capacity of
		// 2000, and a new one is added every 45 s.
		EffectDamageShield damageShield = new EffectDamageShield(this.durationEffect, this.capacityDamage);
		damageShield.RemoveEffectEvent -= this.PassiveAbilityOver;
		damageShield.RemoveEffectEvent += this.PassiveAbilityOver;

        this.passiveAbilityEffect.Stop(); //без этого проигрывается только первые пятнадцать секунд, то есть, когда эффект считается активным (почему?)
        this.passiveAbilityEffect.Play();
        
        this.EffectsContainer.Add(damageShield);
		// Listeners are notified only after the shield is in the effects container.
		if(this.OnStartPassiveAbility != null) this.OnStartPassiveAbility();
    }

    private void PassiveAbilityOver(EffectBase effect)
    {
        if(this.OnEndPassiveAbility != null) this.OnEndPassiveAbility();
        this.passiveAbilityEffect.Stop();
    }

	/// 2я атака.
	protected override void AttackSuperHit() 
	{
		if(this.IsValidLastTarget)
		{
			// The effect is positioned on the target before base.AttackSuperHit deals the damage.
			this.superAttackEffect.transform.position = this.LastTarget.Position;
			this.ActivateEffect(this.superAttackEffect);
		}

		base.AttackSuperHit();
    }
    
    protected override void Death ()
    {
        base.Death();
        DestroyObject(this.passiveAbilityTimer);
    }
	#endregion
	#endregion
}
