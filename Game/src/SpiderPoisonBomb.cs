/*
 * Lobs a poison bomb at an enemy the player taps. The ability moves through Ready, Wait and
 * Activating. Run in Ready stops the spider's normal input and listens for a touch, and Run in
 * Wait cancels back to Ready. Tapping an enemy turns the spider, plays the Second-type animation
 * and stops listening. Tapping empty ground or UI cancels after 0.2 s unless a target was chosen
 * first. The second custom animation event starts the cooldown, shows a pooled cast effect at the
 * target and attaches an EffectSpiderPoisonBomb that carries a pooled smoke system and the
 * explosion template.
 */
using System.Collections;
using UnityEngine;

public class SpiderPoisonBomb : AbilityCooldownBase
{
	[SerializeField]
	private AbilitiesParticleSystem explosionTemplate;

	[SerializeField]
	private AbilitiesParticleSystem smokeTemplate;

	[SerializeField]
	private AbilitiesParticleSystem castEffectTemplate;

	private GamePerson currentTarget;

	public override bool IsActive
	{
		get
		{
			return false;
		}
	}

	public override AttackTypeEnum Type
	{
		get
		{
			return AttackTypeEnum.Second;
		}
	}

	public override bool Run()
	{
		if (CanActive && !owner.IsDeath)
		{
			// A second Run while already waiting acts as a toggle: it cancels targeting, returns
			// control to the owner and reports false.
			if (state == AbilityState.Wait)
			{
				EndListenInput();
				owner.ListenInput();
				state = AbilityState.Ready;
				return false;
			}
			if (state == AbilityState.Ready)
			{
				// Death is watched only while targeting, so a death mid-selection can restore the
				// owner's input.
				owner.OnDeath -= HeroDead;
				owner.OnDeath += HeroDead;
				Owner.StopMovement();
				StartListenInput();
				return true;
			}
		}
		return false;
	}

	public override void UpdateState()
	{
		// Coroutines are started by name, so renaming DeffedEndListenInput or StopCastEffect
		// silently breaks these calls.
		StartCoroutine("DeffedEndListenInput");
	}

	private void StartListenInput()
	{
		AbilitySelected();
		owner.DontListenInput();
		state = AbilityState.Wait;
		// Removing before adding leaves one subscription per handler even after repeated
		// selections.
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchedToObjectEvent -= OnTouchToObject;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchedToObjectEvent += OnTouchToObject;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchedToPointEvent -= OnTouchPoint;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchedToPointEvent += OnTouchPoint;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent += OnTouchUI;
	}

	private IEnumerator DeffedEndListenInput()
	{
		yield return new WaitForSeconds(0.2f);
		// Cancels only if still waiting. If an enemy tap moved the state to Activating within the
		// delay, nothing happens.
		if (state == AbilityState.Wait)
		{
			EndListenInput();
			owner.ListenInput();
			state = AbilityState.Ready;
		}
	}

	private void EndListenInput()
	{
		owner.OnDeath -= HeroDead;
		AbilityDeselected();
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchedToObjectEvent -= OnTouchToObject;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchedToPointEvent -= OnTouchPoint;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
	}

	private void OnTouchToObject(GameObject go)
	{
		currentTarget = null;
		if (go.layer == SingletonMonoBehaviour<InputManager>.Instance.LayerEnemy)
		{
			currentTarget = go.GetComponent<GamePerson>();
		}
		// A hit on a child collider is resolved to its parent GamePerson, which wins over the
		// object's own component when both are enemies.
		if (go.transform.parent != null)
		{
			GamePerson componentInParent = go.GetComponentInParent<GamePerson>();
			if (componentInParent != null && componentInParent.gameObject.layer == SingletonMonoBehaviour<InputManager>.Instance.LayerEnemy)
			{
				currentTarget = componentInParent;
			}
		}
		// A tap on a non-enemy or a dead enemy ends targeting and returns to Ready.
		if (currentTarget == null || currentTarget.IsDeath)
		{
			EndListenInput();
			owner.ListenInput();
			state = AbilityState.Ready;
			return;
		}
		owner.CachedTransform.LookAt(new Vector3(currentTarget.Position.x, owner.Position.y, currentTarget.Position.z));
		state = AbilityState.Activating;
		StartAnimation(Type);
		owner.Animator.OnCustomTwoCall -= ActivateAbility;
		owner.Animator.OnCustomTwoCall += ActivateAbility;
		// Stops listening but keeps the state at Activating until the animation event fires.
		EndListenInput();
	}

	private void HeroDead(GamePerson oner)
	{
		EndListenInput();
		owner.ListenInput();
		// Only a pending selection reverts to Ready. An Activating state is left as it is.
		if (state == AbilityState.Wait)
		{
			state = AbilityState.Ready;
		}
	}

	private void OnTouchUI(GameObject ui)
	{
		StartCoroutine("DeffedEndListenInput");
	}

	private void OnTouchPoint(Vector3 point)
	{
		StartCoroutine("DeffedEndListenInput");
	}

	private void ActivateAbility()
	{
		if (!(owner == null) && !owner.IsDeath)
		{
			Parameters parameters = Parameters;
			StartCooldown(parameters.Cooldown);
			if (currentTarget != null)
			{
				AbilitiesParticleSystem abilitiesParticleSystem = ObjectPoolController.Instantiate(castEffectTemplate.gameObject).GetComponent<AbilitiesParticleSystem>();
				abilitiesParticleSystem.Position = currentTarget.Position;
				abilitiesParticleSystem.Play();
				// The cast effect returns to the pool 0.1 s after its particle duration.
				StartCoroutine("StopCastEffect", abilitiesParticleSystem);
				// Prepares the explosion template with this ability before the effect that will
				// use it is created.
				explosionTemplate.SettingUPSystem(this);
				AbilitiesParticleSystem abilitiesParticleSystem2 = ObjectPoolController.Instantiate(smokeTemplate.gameObject).GetComponent<AbilitiesParticleSystem>();
				abilitiesParticleSystem2.Parent = currentTarget.CachedTransform;
				// Example: Damage 40, AroundDamageCoef 0.5 and DamageCoef 2 pass 20 as the area
				// damage and 80 as the main damage.
				currentTarget.AddEffect(new EffectSpiderPoisonBomb(parameters.Radius, owner.Damage * parameters.AroundDamageCoef, owner.Damage * parameters.DamageCoef, Owner, abilitiesParticleSystem2, explosionTemplate));
			}
			owner.ListenInput();
			base.Run();
		}
	}

	private IEnumerator StopCastEffect(AbilitiesParticleSystem effect)
	{
		yield return new WaitForSeconds(effect.ParentSystem.duration + 0.1f);
		effect.Stop();
		ObjectPoolController.Destroy(effect.gameObject);
	}

	private void OnDestroy()
	{
		// Stops pending deferred cancels and cast-effect cleanups when this object goes away.
		StopAllCoroutines();
	}
}
