/*
 * Aimed shot on a cooldown. The first Run puts the ability in Wait, takes input away from the hero
 * and listens for touches; a second Run while waiting unhooks those listeners. A touch outside the
 * UI turns the hero toward it and plays the first attack animation. Its OnCustomOneCall event
 * starts the cooldown and fires a pooled arrow forward. A UI touch or UpdateState cancels after
 * 0.2 s if still waiting, and the hero's death cancels at once.
 */
using System.Collections;
using UnityEngine;

public class CrowArrowOfFate : AbilityCooldownBase 
{
	[SerializeField]
	WithoutTargetBullet arrowTemplate;

	public override bool IsActive {
		get {
			return false;
		}
	}

	public override bool Run()
	{
		if (CanActive && !owner.IsDeath) 
		{
			if (state == AbilityState.Wait)
			{
				EndListenInput();
				return false;
			}
			else if (state == AbilityState.Ready)
			{
				// The death hook is removed before it is added, so only one subscription exists;
				// EndListenInput removes it again.
				owner.OnDeath -= HeroDead;
				owner.OnDeath += HeroDead;
				Owner.StopMovement();
				StartListenInput();
				return true;
			}
		}
		return false;
	}

	public override AttackTypeEnum Type {
		get {
			return AttackTypeEnum.First;
		}
	}

	public override void UpdateState()
	{
		StartCoroutine("DeffedEndListenInput");
	}

	void StartListenInput()
	{
		AbilitySelected();
		owner.DontListenInput();
		state = AbilityState.Wait;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent += OnTouchToDirection;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent += OnTouchUI;
	}

	IEnumerator DeffedEndListenInput()
	{
		// The coroutine acts only if still in Wait after the delay, so a cast that began in the
		// meantime is left alone.
		yield return new WaitForSeconds(0.2f);
		if (state == AbilityState.Wait)
		{
			EndListenInput();
			owner.ListenInput();
			state = AbilityState.Ready;
		}
	}

	void HeroDead(GamePerson oner)
	{
		EndListenInput();
		owner.ListenInput();
		if (state == AbilityState.Wait)
		{
			state = AbilityState.Ready;
		}
	}

	void EndListenInput()
	{
		owner.OnDeath -= HeroDead;
		AbilityDeselected();
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
	}

	void OnTouchToDirection(Vector2 touch)
	{
		// Rotation stays locked from the touch until ActivateAbility clears it.
		owner.ManualLockRotation = true;
		var selfPosition = Camera.main.WorldToScreenPoint(owner.Position);
		// Screen y maps to world x and screen x to world z. With the hero at screen (500,300) and
		// a touch at (600,300), the look target is 100 units along world z from the hero.
		owner.CachedTransform.LookAt(Owner.Position + new Vector3(selfPosition.y - touch.y, 0, touch.x - selfPosition.x));
		state = AbilityState.Activating;
		StartAnimation(Type);
		owner.Animator.OnCustomOneCall -= ActivateAbility;
		owner.Animator.OnCustomOneCall += ActivateAbility;
		EndListenInput();
	}

	void OnTouchUI(GameObject ui)
	{
		StartCoroutine("DeffedEndListenInput");
	}

	void ActivateAbility()
	{
		if (owner == null || owner.IsDeath)
		{
			return;
		}
		owner.ManualLockRotation = false;
		owner.Animator.OnCustomOneCall -= ActivateAbility;
		var currentParameters = Parameters;
		StartCooldown(currentParameters.Cooldown);
		var projectile = ObjectPoolController.Instantiate(arrowTemplate.gameObject).GetComponent<WithoutTargetBullet>();
		projectile.Position = owner.ShotPivot.position;
		// The box collider's x size is set to Radius, giving the arrow's hit box that width.
		var size = ((BoxCollider)projectile.CachedCollider).size;
		size.Set(currentParameters.Radius, size.y, size.z);
		((BoxCollider)projectile.CachedCollider).size = size;
		
		Damage data = new Damage(owner, null, owner.DamageType, owner.Damage * currentParameters.TargetDamageCoef);
		projectile.SetParams(Owner.CachedTransform.forward, true, 30);
		projectile.Init(data);
		projectile.StartFlight();
		// Input goes back to the hero only here, after the arrow is fired.
		owner.ListenInput();
		base.Run();
	}
}
