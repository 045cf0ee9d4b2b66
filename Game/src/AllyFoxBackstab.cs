/*
 * Gives the ally a number of counterattacks. Run starts the animation, and its second custom
 * animation event loads Parameters.EnemyCount charges and shows an aura. Each later Hit on the
 * owner spends one charge to strike the aggressor back and play a hit effect on it. The aura
 * follows the owner each frame and is switched off once the charges run out.
 */
using UnityEngine;

public class AllyFoxBackstab : AllyAbilityBase
{
	[SerializeField]
	private GamePlayEffect hitEffectTemplate;

	[SerializeField]
	private ParticleSystem auraEffect;

	private Transform effectTransform;

	/// <summary>
	/// Charges left. IsActive is true while this is above zero.
	/// </summary>
	private int hitEnemyCounter;

	private Transform EffectTransform
	{
		get
		{
			// Looks up the aura transform once, then reuses it.
			return effectTransform ?? (effectTransform = auraEffect.transform);
		}
	}

	public override AttackTypeEnum Type
	{
		get
		{
			return AttackTypeEnum.Second;
		}
	}

	public override bool IsActive
	{
		get
		{
			return hitEnemyCounter > 0;
		}
	}

	public override void Hit(DamageInfo hitInfo)
	{
		if (!(owner == null))
		{
			if (hitEnemyCounter > 0)
			{
				hitEnemyCounter--;
				// Example: with Damage 50 and CriticalDamageChance 2, the aggressor takes 100, and
				// EnemyCount 3 answers three hits.
				SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, hitInfo.Aggressor, owner.DamageType, owner.Damage * owner.CriticalDamageChance);
				PlayEffect(hitInfo.Aggressor);
			}
			if (!IsActive)
			{
				SwitchEffect(false);
			}
		}
	}

	private void Update()
	{
		if (!(owner == null) && IsActive)
		{
			// Keeps the aura 4 units above the owner while charges remain.
			EffectTransform.position = owner.Position + Vector3.up * 4f;
		}
	}

	private void PlayEffect(GamePerson target)
	{
		GamePlayEffect effect = ObjectPoolController.Instantiate(hitEffectTemplate.gameObject, target.titleBarPivot.position, Quaternion.identity).GetComponent<GamePlayEffect>();
		// Parenting to the target's title bar pivot makes the pooled effect follow the target.
		effect.transform.parent = target.titleBarPivot;
		effect.Play();
	}

	public override bool Run()
	{
		if (CanActive && !owner.IsDeath)
		{
			StartAnimation(Type);
			// Removing before adding keeps exactly one subscription even if Run is called
			// repeatedly.
			owner.Animator.OnCustomTwoCall -= ActivateAbility;
			owner.Animator.OnCustomTwoCall += ActivateAbility;
			return true;
		}
		return false;
	}

	public override void Stop()
	{
	}

	private void ActivateAbility()
	{
		if (!(owner == null) && !owner.IsDeath)
		{
			// Unsubscribes so that later animation events do not reload the charges.
			owner.Animator.OnCustomTwoCall -= ActivateAbility;
			hitEnemyCounter = Parameters.EnemyCount;
			SwitchEffect(true);
		}
	}

	private void SwitchEffect(bool isOn)
	{
		if (isOn)
		{
			// The object is activated before Play and stopped before deactivation, because a
			// particle system on an inactive GameObject does not play.
			auraEffect.gameObject.SetActive(isOn);
			auraEffect.Play();
		}
		else
		{
			auraEffect.Stop();
			auraEffect.gameObject.SetActive(isOn);
		}
	}
}
