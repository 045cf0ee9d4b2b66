/*
 * Base for bosses that cycle between regular and super attacks. AttackProcessing turns toward the
 * target and uses hitCounter to pick the First or Second animation. AttackHit, ShotActivate and
 * AttackSuperHit build Damage scaled by the matching HitData and deliver it through AttackManager
 * or a pooled ShotObject; AttackSuperHit is the one subscribed to the animator in Init. Only the
 * client-controlled instance starts attacks or accepts damage.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(GamePersonAnimation))]
/// <summary>
/// Класс боссов моба.
/// </summary>
public abstract class EnemyBoss : Enemy
{
	#region static properties
	[SerializeField]
	protected HitData regularHit; /// Класс 1й атаки.
	
	[SerializeField]
	protected HitData superHit; /// Класс 2й атаки.

	[SerializeField]
	protected int superHitNumber; /// Номер 2й атаки.
	#endregion

	#region dinamic properties
	public override PersonType PersonType { get { return PersonType.Boss; } }

	public override bool IsStun { get { return false; } }
	#endregion

	/// Таймер 2й атаки.
	protected int hitCounter;

    #region methods
	#region virtual methods
	protected override void OnDestroy()
    {
		base.StopAllCoroutines();
        base.OnDestroy();
    }

	/// Отнять урон.
	public override float TakeDamage(DamageInfo damageInfo)
	{
		// Incoming damage passes through EffectsContainer.Hit before the base applies it. Copies
		// that are not client-controlled take nothing and return 0.
		return this.IsClientControlled ? base.TakeDamage(this.EffectsContainer.Hit(damageInfo)) : 0f;
	}

	protected override bool AttackProcessing(GamePerson attackPerson)
	{
		if(this.ManualLockAttack) return false;
		
		this.RotationTo(attackPerson.Position - this.Position);
		
		if(this.CanAttack)
		{
			this.LastTarget = attackPerson;
			
			if(this.IsValidLastTarget)
			{
				if(this.IsClientControlled)
				{
					this.hitCounter ++;
					// With superHitNumber 3 and hitCounter 0, this call raises the counter to 1
					// and picks First; if AttackHit then lands, it becomes 2; the next call
					// reaches 3, picks Second, and the modulo below wraps it to 0.
					Animator.Attack((this.hitCounter < this.superHitNumber) ? AttackTypeEnum.First : AttackTypeEnum.Second);
					this.AttackAnimationStarted((this.hitCounter < this.superHitNumber) ? AttackTypeEnum.First : AttackTypeEnum.Second);

					this.hitCounter = this.hitCounter % this.superHitNumber;
					
					this.TurnOffAttack();
				}
			}
			return true;
		}
		
		return false;
	}
    
    /// 2я атака.
    protected virtual void AttackSuperHit() 
    {
		if(this.IsValidLastTarget)
		{
			Damage damage = this.InflictDamage(this.LastTarget);
			// For example, a base amount of 100 with multiplier 3 becomes 300; the super HitData
			// then optionally adds stun and damage-over-time effects.
			damage.Amount *= this.superHit.DamageMultiplier;
			this.superHit.TrySetStunEffect(damage);
			this.superHit.TrySetDamagePerSecond(damage);
			
			AttackManager.Instance.Hit(damage);
			
			this.hitCounter ++;
		}
    }
    
    /// 1я атака.
    protected override void AttackHit()
    {
        if(this.IsValidLastTarget)
        {
            Damage damage = this.InflictDamage(this.LastTarget);
            damage.Amount *= this.regularHit.DamageMultiplier;
            this.regularHit.TrySetStunEffect(damage);
            this.regularHit.TrySetDamagePerSecond(damage);
			
			AttackManager.Instance.Hit(damage);
			
			this.hitCounter ++;
        }
    }
    
    /// Создать выстрел.
    protected override void ShotActivate()
    {
        if(this.IsValidLastTarget && this.shotTemplate != null)
        {
			Damage damage = this.InflictDamage(this.LastTarget);
            damage.Amount *= this.regularHit.DamageMultiplier;
            this.regularHit.TrySetStunEffect(damage);
            this.regularHit.TrySetDamagePerSecond(damage);

		    ShotObject shotObject = ObjectPoolController.Instantiate(this.shotTemplate.gameObject).GetComponent<ShotObject>();
            shotObject.Position = this.shotPivot.position;
			shotObject.Init(damage);
            shotObject.StartFlight();
			
			this.hitCounter ++;
        }
    }

    protected virtual void ActivateEffect(ParticleSystem effect)
    {
        this.StartCoroutine("ActivateEffectCoroutine", effect);
    }

    protected virtual IEnumerator ActivateEffectCoroutine(ParticleSystem effect)
    {
        effect.Play();
        yield return new WaitForSeconds(effect.duration + 0.1f);
        
        effect.Stop();
    }

	/// Инициализация.
	public override void Init(CharacterClass parameters, EnemyCost costs, float visualRange, Route route, Vector3 spawnPoint, CastBase[] casts)
	{
		base.Init(parameters, costs, visualRange, route, spawnPoint, casts);
		
		// Removing the handler first leaves a single subscription if Init runs again on the same
		// object.
		this.Animator.OnCustomOneCall -= this.AttackSuperHit;
		this.Animator.OnCustomOneCall += this.AttackSuperHit;
	}
	#endregion
	#endregion

	#region nested classes
	/// <summary>
	/// Данные одной атаки босса.
	/// </summary>
	[System.Serializable]
	public class HitData
	{
		#region static properties
		[SerializeField]
		private bool setStun;
		
		[SerializeField]
		private float setStunChancePercent;
		
		[SerializeField]
		private float stunDuration;
		
		[SerializeField]
		private bool setDamagePerSecond;
		
		[SerializeField]
		private string damageClass;
		
		[SerializeField]
		private int fullDamage;
		
		[SerializeField]
		private int setDamageDuration;

		[SerializeField]
		private int damageMultiplier = 1;
		public int DamageMultiplier { get { return this.damageMultiplier; } }
		#endregion
		
		/// <summary>
		/// Stun schedule of 100 rolls; stanCounter starts at 100 so that the first call generates
		/// it.
		/// </summary>
		private bool[] stans = new bool[100];
		private int stanCounter = 100;
        	
		public void TrySetStunEffect(Damage damage)
		{
			if(this.setStun)
			{
				this.stanCounter ++;
				
				// On the first call, 100 becomes 101, so the counter resets to 0 and the sequence
				// is regenerated from setStunChancePercent; calls 2 to 100 read entries 1 to 99,
				// and then the sequence is regenerated again.
				if(this.stans == null || this.stanCounter >= this.stans.Length)
				{
					this.stanCounter = 0;
					this.stans = Helper.GetSequenceOfEvents(this.setStunChancePercent, this.stans.Length);
				}
				
				if(this.stans[this.stanCounter])
				{
					damage.Effects.Add(new EffectStun(this.stunDuration));
				}
			}
		}

		public void TrySetDamagePerSecond(Damage damage)
		{
			// The effect is built from setDamageDuration, fullDamage, the aggressor, a hash of
			// damageClass and the aggressor's damage type.
			if(this.setDamagePerSecond)
				damage.Effects.Add(new EffectDamagePerSecond(this.setDamageDuration, this.fullDamage, damage.Aggressor, Helper.Hash("DamageClass", this.damageClass), damage.Aggressor.DamageType));			
		}
	}
	#endregion
}
