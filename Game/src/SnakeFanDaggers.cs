/*
 * Throws a fan of daggers. From Ready, Run stops the hero, takes over touch input and enters Wait.
 * A touch outside the UI turns the hero toward it, plays the Third animation and waits for
 * OnCustomThreeCall. ActivateAbility then starts the cooldown, gathers the enemies within
 * Parameters.Radius that lie inside a cone ahead of the hero, and sends one pooled projectile
 * toward each. UI touches, UpdateState and the hero's death cancel the wait and return input to
 * the hero.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SnakeFanDaggers : AbilityCooldownBase
{
    #region Instance fields
    
    [SerializeField]
    private ShotObject projectileTemplate;
    /// <summary>
    /// This is half the cone's opening: enemies more than 30 degrees off the hero's forward are
    /// dropped, which gives a 60-degree fan in total.
    /// </summary>
    private const float HALF_VISUAL_AREA_ANGLE = 30f;
    #endregion
    #region Instance properties
    public override bool IsActive { get { return false; } }
    #endregion
    #region Interface properties
    public override AttackTypeEnum Type                     { get { return AttackTypeEnum.Third; } }
    #endregion
    #region Instance methods
    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            // A second Run while aiming detaches the listeners and reports that nothing was cast.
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

        SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
        SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent += OnTouchToDirection;

        SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
        SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent += OnTouchUI;
    }

    /// <summary>
    /// Acts only if the state is still Wait after 0.2 seconds, so a touch that already started the
    /// throw is left alone.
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

    private void HeroDead(GamePerson oner)
    {
        EndListenInput();
        owner.ListenInput();
        if (state == AbilityState.Wait)
            state = AbilityState.Ready;
    }
    private void EndListenInput()
    {
        owner.OnDeath -= HeroDead;

        AbilityDeselected();

        SingletonMonoBehaviour<InputManager>.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
        SingletonMonoBehaviour<InputManager>.Instance.OnTouchUIEvent -= OnTouchUI;
    }

    private void OnTouchToDirection(Vector2 touch)
    {
        // The screen offset is mapped onto world X and Z. For example, the hero at screen
        // (200,300) and a touch at (200,250) give (50,0,0), so the hero looks along +X.
        var screenPos       = Camera.main.WorldToScreenPoint(owner.Position);
        owner.CachedTransform.LookAt(Owner.Position + new Vector3(screenPos.y - touch.y, 0, touch.x - screenPos.x));

        state = AbilityState.Activating;

        StartAnimation(Type);
        owner.Animator.OnCustomThreeCall -= ActivateAbility;
        owner.Animator.OnCustomThreeCall += ActivateAbility;

        EndListenInput();
    }

    private void MakeShot(GamePerson target)
    {
        // The shot is taken from the pool and placed before the target check, while Init and
        // StartFlight run only for a living target.
        var shot                    = ObjectPoolController.Instantiate(projectileTemplate.gameObject).GetComponent<ShotObject>();
        shot.Position               = owner.ShotPivot.position;

        if (target != null && !target.IsDeath)
        {
            // Each dagger's damage is the owner's Damage times DamageCoef, read when that shot is
            // made.
            var damage                  = new Damage(owner, target, owner.DamageType, owner.Damage * Parameters.DamageCoef);

            shot.Init(damage);
            shot.StartFlight();
        }

    }

    private void OnTouchUI(GameObject ui)
    {
        StartCoroutine("DeffedEndListenInput");
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
            return;
        
        owner.Animator.OnCustomThreeCall -= ActivateAbility;

        var parameters  = Parameters;
        StartCooldown(parameters.Cooldown);

        // The cone is measured from the hero's transform after OnTouchToDirection has turned it.
        var enemies     = GetEnemies(owner.CachedTransform, parameters.Radius);

        foreach (var enemy in enemies)
        {
            MakeShot(enemy);
        }

        owner.Animator.OnCustomThreeCall -= ActivateAbility;
        owner.ListenInput();
        base.Run();
    }

    private List<GamePerson> GetEnemies(Transform from, float radius)
    {
        var enemies = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(from.position, radius);

        // Iterating from the end lets RemoveAt drop items without shifting entries that are still
        // to be checked.
        for (var i = enemies.Count - 1; i >= 0; i--)
        {
            // Vector3.Angle lies between 0 and 180. An enemy straight to the side gives 90 and is
            // removed, while one 20 degrees off forward stays.
            if (Mathf.Abs(Vector3.Angle(from.forward, (enemies[i].Position - from.position).normalized)) > HALF_VISUAL_AREA_ANGLE)
                enemies.RemoveAt(i);
        }

        return enemies;
    }
    #endregion
}
