/*
 * Aimed explosive shot. Run enters an aiming Wait state that takes over touch input. A world touch
 * turns the hero toward it and starts the first attack animation, whose first custom event fires a
 * bullet along the hero's facing. When the bullet's damage lands, Explosion hits the other enemies
 * within Radius of the struck target. A second Run while aiming, a UI tap, UpdateState or the
 * owner's death cancels aiming and returns input to the hero.
 */
using System.Collections;
using UnityEngine;

public class HawkExplosiveBullet : AbilityCooldownBase
{
    [SerializeField] private WithoutTargetBullet bulletTemplate;
    private GamePerson currentTarget;

    /// <summary>
    /// Возвращает значение, указывающее включена ли способность
    /// </summary>
    public override bool IsActive { get { return false; } }
    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type { get { return AttackTypeEnum.First; } }

    /// <summary>
    /// From Wait, a second Run cancels aiming: handlers removed, input restored, state back to
    /// Ready, and the result is false.
    /// </summary>
    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            if (state == AbilityState.Wait)
            {
                EndListenInput();
                owner.ListenInput();
                state = AbilityState.Ready;
                return false;
            }
            else if (state == AbilityState.Ready)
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

        InputManager.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
        InputManager.Instance.OnTouchNotUIEvent += OnTouchToDirection;

        InputManager.Instance.OnTouchUIEvent -= OnTouchUI;
        InputManager.Instance.OnTouchUIEvent += OnTouchUI;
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

    /// <summary>
    /// The unsubscribe and input restore run even if a touch already started the attack; only a
    /// state still in Wait goes back to Ready.
    /// </summary>
    IEnumerator DeffedEndListenInput()
    {
        yield return new WaitForSeconds(0.2f);
        EndListenInput();
        owner.ListenInput();
        if (state == AbilityState.Wait)
        {
            state = AbilityState.Ready;
        }
    }

    private void EndListenInput()
    {
        owner.OnDeath -= HeroDead;
        AbilityDeselected();
        InputManager.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
        InputManager.Instance.OnTouchUIEvent -= OnTouchUI;
    }

    /// <summary>
    /// The screen offset from hero to touch becomes a ground direction: screen right maps to world
    /// +z and screen up to world -x. Rotation stays locked until ActivateAbility releases it.
    /// </summary>
    private void OnTouchToDirection(Vector2 touch)
    {
        owner.ManualLockRotation = true;

        var hero = Camera.main.WorldToScreenPoint(owner.Position);

        owner.CachedTransform.LookAt(Owner.Position + new Vector3(hero.y - touch.y, 0, touch.x - hero.x));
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

    /// <summary>
    /// Unsubscribes on the first call, so each animation fires one bullet. Input comes back before
    /// the bullet is launched.
    /// </summary>
    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }
        owner.ManualLockRotation = false;
        owner.Animator.OnCustomOneCall -= ActivateAbility;
        
        var parameters = Parameters;
        StartCooldown(parameters.Cooldown);
        var bullet =
            ObjectPoolController.Instantiate(bulletTemplate.gameObject).GetComponent<WithoutTargetBullet>();
            bullet.Position = owner.ShotPivot.position;
        // Explosion is attached as the damage's callback, so the splash is centred wherever this
        // damage lands.
        Damage damage = new Damage(owner, currentTarget, owner.DamageType,
            owner.Damage * parameters.DamageCoef, Explosion);
        owner.ListenInput();
        bullet.SetParams(Owner.CachedTransform.forward, false, 30);
        bullet.Init(damage);
        bullet.StartFlight();
        
        base.Run();
    }

    /// <summary>
    /// The struck target is removed so it takes only the direct hit; every other enemy in Radius
    /// takes the same DamageCoef damage.
    /// </summary>
    private void Explosion(DamageInfo damageInfo, float actualDamageAmount)
    {
        var parameters = Parameters;

        var enemiesInRange = EnemyManager.Instance.GetEnemiesInRange(damageInfo.Target.Position, parameters.Radius);
        enemiesInRange.Remove(damageInfo.Target);
        foreach (var enemy in enemiesInRange)
        {
            AttackManager.Instance.Hit(owner, enemy, owner.DamageType,
                owner.Damage * parameters.DamageCoef);
        }
    }
}
