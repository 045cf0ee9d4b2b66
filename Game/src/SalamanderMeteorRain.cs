/*
 * Drops a targeted meteor strike. From Ready, Run stops the hero, takes over touch input and
 * enters Wait. A touch outside the UI is raycast against the navigation layer; a hit stores the
 * point and plays the Third animation. On OnCustomThreeCall, ActivateAbility starts the cooldown,
 * spawns the particle system and starts a coroutine that hits every enemy within Parameters.Radius
 * of the point after 2.5 seconds. UI touches, UpdateState and the hero's death cancel the wait,
 * and OnDestroy stops any pending coroutines.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SalamanderMeteorRain : AbilityCooldownBase
{
    #region Instance fields

    [SerializeField]
    private AbilitiesParticleSystem meteorRainTempalte;
    /// <summary>
    /// The target point is set by a successful raycast and is read and cleared by ActivateAbility,
    /// which does nothing while it is null.
    /// </summary>
    private Vector3? targetPoint;
    private RaycastHit hitInfo;
    private Transform cursor;
    private bool isListenMode;

    #endregion
    #region Instance properties
    public override bool IsActive       { get { return false; } }
    #endregion
    #region Interface properties
    public override AttackTypeEnum Type { get { return AttackTypeEnum.Third; } }
    #endregion
    #region Instance methods

    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            if (state == AbilityState.Wait)
            {
                EndListenInput();
                return false;
            }

            if (state == AbilityState.Ready)
            {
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
        StartCoroutine("DeffedEndListenInput");
    }

    private void StartListenInput()
    {
        AbilitySelected();
        owner.DontListenInput();

        state = AbilityState.Wait;

        SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToPoint;
        SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent += OnTouchToPoint;

        SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
        SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent += OnTouchUI;
    }

    private void HeroDead(GamePerson oner)
    {
        EndListenInput();
        owner.ListenInput();
        if (state == AbilityState.Wait)
            state = AbilityState.Ready;
    }

    private IEnumerator DeffedEndListenInput()
    {
        yield return new WaitForSeconds(0.2f);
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

        SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToPoint;
        SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
    }

    private void OnTouchToPoint(Vector2 touch)
    {
        // Only colliders on the InputManager's NavigationLayerMask count, at any distance.
        if (Physics.Raycast(SingletonMonoBehaviour<InputManager>.Instance.MainCamera.ScreenPointToRay(touch), out hitInfo, Mathf.Infinity, SingletonMonoBehaviour<InputManager>.Instance.NavigationLayerMask))
        {
            targetPoint = hitInfo.point;

            state = AbilityState.Activating;

            StartAnimation(Type);
            owner.Animator.OnCustomThreeCall -= ActivateAbility;
            owner.Animator.OnCustomThreeCall += ActivateAbility;
        }
        else
        {
            // On a miss, input goes back to the hero and Wait returns to Ready so the ability can
            // be chosen again.
            owner.ListenInput();
            if (state == AbilityState.Wait)
                state = AbilityState.Ready;
        }


        // This runs on both branches, so the listeners detach after any single touch, whether it
        // hit or not.
        EndListenInput();
    }

    private void OnTouchUI(GameObject ui)
    {
        StartCoroutine("DeffedEndListenInput");
    }

    private void SpawnMeteors(Vector3 point)
    {
        var meteor = ObjectPoolController.Instantiate(meteorRainTempalte.gameObject, point, Quaternion.identity).GetComponent<AbilitiesParticleSystem>();
        meteor.SettingUPSystem(this);
        meteor.Play();
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath || targetPoint == null)
            return;
        
        owner.Animator.OnCustomThreeCall -= ActivateAbility;

        var parameters = Parameters;
        StartCooldown(parameters.Cooldown);

        
        SpawnMeteors(meteorRainTempalte != null ? (Vector3)targetPoint : (Vector3)targetPoint + Vector3.up * .5f);
        // Vector3 is a struct, so the coroutine keeps its own copy of the point and is not
        // affected when targetPoint is cleared below.
        StartCoroutine("ActivateDamage", (Vector3)targetPoint);

        owner.ListenInput();
        targetPoint = null;
        base.Run();
    }

    private IEnumerator ActivateDamage(Vector3 target)
    {
        // Damage is computed after the delay, so it uses the owner's Damage at impact rather than
        // at the cast.
        yield return new WaitForSeconds(2.5f);

        var parameters  = Parameters;
        var damage      = owner.Damage * parameters.DamageCoef;
        var enemies     = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(target, parameters.Radius);

        foreach (var enemy in enemies)
        {
            SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, damage);
        }
    }

    private void OnDestroy()
    {
        // Stops the delayed damage coroutine so it cannot hit after this object is destroyed.
        StopAllCoroutines();
    }
    #endregion
}
