/*
 * Targeted area attack on a cooldown. Run enters Wait and listens for a touch. A touch whose ray
 * hits the navigation layers stores that ground point and plays the third attack animation. That
 * animation's OnCustomThreeCall event starts the cooldown, spawns a pooled rain effect half a unit
 * above the point and, 2.2 s later, hits every enemy within Radius of it. A UI touch or
 * UpdateState gives up after 0.2 s if still waiting.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class CrowRainOfArrows : AbilityCooldownBase 
{
	[SerializeField]
	AbilitiesParticleSystem rainTemplate;

	/// <summary>
	/// Holds the picked point between the touch and the animation event; while it is null,
	/// ActivateAbility does nothing.
	/// </summary>
	Vector3? targetPoint;
	RaycastHit hitInfo;
	Transform cursor;
	bool isListenMode;

	public override bool IsActive {
		get {
			return false;
		}
	}

	public override AttackTypeEnum Type {
		get {
			return AttackTypeEnum.Third;
		}
	}

	public override bool Run()
	{
		if (CanActive && !owner.IsDeath)
		{
			// A second Run while waiting only unhooks the touch listeners.
			if (state == AbilityState.Wait)
			{
				EndListenInput();
				return false;
			}
			else if (state == AbilityState.Ready)
			{
				Owner.StopMovement();
				StartListenInput();
				return true;
			}
		}
		return false;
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
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToPoint;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent += OnTouchToPoint;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent += OnTouchUI;
	}

	IEnumerator DeffedEndListenInput()
	{
		yield return new WaitForSeconds(0.2f);
		// The coroutine acts only if still in Wait after the delay, so a touch that started a cast
		// in the meantime is not undone.
		if (state == AbilityState.Wait)
		{
			EndListenInput();
			owner.ListenInput();
			state = AbilityState.Ready;
		}
	}

	void EndListenInput()
	{
		AbilityDeselected();
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToPoint;
		SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
	}

	void OnTouchToPoint(Vector2 touch)
	{
		// Only a touch that hits the navigation layers picks a point. A miss ends listening, starts
		// no cast and gives the hero its input back, the ability ready again.
		if (Physics.Raycast(SingletonMonoBehaviour<InputManager>.Instance.MainCamera.ScreenPointToRay(touch), out hitInfo, 
			float.PositiveInfinity, SingletonMonoBehaviour<InputManager>.Instance.NavigationLayerMask))
		{
			targetPoint = hitInfo.point;
			state = AbilityState.Activating;
			StartAnimation(Type);
			owner.Animator.OnCustomThreeCall -= ActivateAbility;
			owner.Animator.OnCustomThreeCall += ActivateAbility;
		}
		else
		{
			owner.ListenInput();
			state = AbilityState.Ready;
		}
		// Listeners are removed after either branch, so each Wait consumes exactly one touch.
		EndListenInput();
	}

	void OnTouchUI(GameObject ui)
	{
		StartCoroutine("DeffedEndListenInput");
	}

	void ShowRain(Vector3 point)
	{
		var rain = ObjectPoolController.Instantiate(rainTemplate.gameObject, point, Quaternion.identity).GetComponent<AbilitiesParticleSystem>();
		// The effect is set up from this ability before it plays.
		rain.SettingUPSystem(this);
		rain.Play();
	}

	IEnumerator ActivateDamage(Vector3 target)
	{
		yield return new WaitForSeconds(2.2f);
		// Parameters and owner damage are read after the delay, so the values at impact time are
		// the ones used.
		var currentParameters = Parameters;
		var damage = owner.Damage * currentParameters.DamageCoef;
		var enemies = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(target, currentParameters.Radius);
		foreach(var enemy in enemies)
		{
			SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, damage);
		}
	}

	void ActivateAbility()
	{
		if (owner == null || owner.IsDeath || targetPoint == null)
		{
			return;
		}
		owner.Animator.OnCustomThreeCall -= ActivateAbility;
		Parameters currentParameters = Parameters;
		StartCooldown(currentParameters.Cooldown);
		// The point is a struct passed by value before targetPoint is cleared below, so the
		// coroutine keeps its own copy.
		StartCoroutine("ActivateDamage", targetPoint.Value);
		ShowRain(targetPoint.Value + Vector3.up * 0.5f);
		owner.ListenInput();
		targetPoint = null;
		base.Run();
	}

	void OnDestroy()
	{
		// Stops any pending delayed damage or delayed cancel along with the object.
		StopAllCoroutines();
	}
}
