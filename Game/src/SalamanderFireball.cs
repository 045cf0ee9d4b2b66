/*
 * Casts an aimed fireball in two stages. From Ready, Run stops the hero, takes over touch input
 * and enters Wait. The next touch outside the UI turns the hero, plays the First animation and
 * waits for OnCustomOneCall, whose handler launches a pooled projectile along the hero's forward
 * direction. A UI touch, UpdateState or the hero's death cancels the wait and returns input to the
 * hero. On impact the projectile's damage calls Explosion, which hits the enemies around the
 * struck target.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SalamanderFireball : AbilityCooldownBase
{
    #region Instance fields

    [SerializeField]
    private WithoutTargetBullet fireBallTemplate;

    #endregion
    #region Instance properties
    public override bool IsActive { get { return false; } }
    #endregion
    #region Interface properties
    public override AttackTypeEnum Type     { get { return AttackTypeEnum.First; } }
    #endregion
    #region Instance methods

    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            // A second Run while aiming detaches the aim listeners and reports that nothing was
            // cast.
            if (state == AbilityState.Wait)
            {
                EndListenInput();
                return false;
            }

            if (state == AbilityState.Ready)
            {
                // The death handler is removed before it is added, so repeated casts leave one
                // subscription; EndListenInput detaches it again.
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

    private void HeroDead(GamePerson oner)
    {
        EndListenInput();
        owner.ListenInput();
        if (state == AbilityState.Wait)
            state = AbilityState.Ready;
    }

    private void StartListenInput()
    {
        AbilitySelected();
        owner.DontListenInput();

        state = AbilityState.Wait;

        SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
        SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent += OnTouchToDirection;

        SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
        SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent += OnTouchUI;
    }

    /// <summary>
    /// After 0.2 seconds this acts only if the state is still Wait, so a touch that already moved
    /// the state to Activating in that window is not undone.
    /// </summary>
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
    /// <summary>
    /// This detaches the death and touch handlers and deselects the ability. It leaves the state
    /// and the hero's input untouched; each caller restores those itself.
    /// </summary>
    private void EndListenInput()
    {
        owner.OnDeath -= HeroDead;

        AbilityDeselected();

        SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
        SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
    }

    private void OnTouchToDirection(Vector2 touch)
    {
        // Rotation stays locked until ActivateAbility clears it when the projectile is fired.
        owner.ManualLockRotation = true;
        // The screen offset from hero to touch is mapped onto world X and Z. For example, the hero
        // at screen (100,100) and a touch at (150,100) give (0,0,50), so the hero looks along +Z.
        var screenPos = Camera.main.WorldToScreenPoint(owner.Position);
        owner.CachedTransform.LookAt(Owner.Position + new Vector3(screenPos.y - touch.y, 0, touch.x - screenPos.x));

        state = AbilityState.Activating;

        StartAnimation(Type);
        owner.Animator.OnCustomOneCall -= ActivateAbility;
        owner.Animator.OnCustomOneCall += ActivateAbility;

        EndListenInput();
    }

    private void OnTouchUI(GameObject ui)
    {
        StartCoroutine("DeffedEndListenInput");
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
            return;
        
        owner.ManualLockRotation = false;
        owner.Animator.OnCustomOneCall -= ActivateAbility;

        var parameters = Parameters;
        StartCooldown(parameters.Cooldown);

        var fireBall = ObjectPoolController.Instantiate(fireBallTemplate.gameObject).GetComponent<WithoutTargetBullet>();
        fireBall.Position = owner.ShotPivot.position;

        // Explosion fills both callback slots of Damage. The target is null because the projectile
        // flies without one.
        var damage = new Damage(owner, null, owner.DamageType, owner.Damage * parameters.TargetDamageCoef, Explosion, Explosion);

        owner.ListenInput();
        // The flight direction is the hero's forward, which OnTouchToDirection has just set.
        fireBall.SetParams(Owner.CachedTransform.forward, false, 30);
        fireBall.Init(damage);
        fireBall.StartFlight();
        base.Run();
    }

    private void Explosion(DamageInfo damageInfo, float actualDamageAmount)
    {
        var parameters              = Parameters;
        var enemies                 = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(damageInfo.Target.Position, parameters.Radius);

        // The struck target is removed so it takes only the projectile's TargetDamageCoef hit and
        // not the AroundDamageCoef hit as well.
        if (enemies.Contains(damageInfo.Target))
            enemies.Remove(damageInfo.Target);

        foreach (var enemy in enemies)
        {
            SingletonMonoBehaviour<AttackManager>.Instance.Hit(owner, enemy, owner.DamageType, owner.Damage * parameters.AroundDamageCoef);
        }
    }
    #endregion
}
