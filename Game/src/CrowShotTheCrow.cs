/*
 * Aimed arrow ability. Run enters an aiming Wait state that takes over touch input. A world touch
 * turns the hero toward the touch and starts the attack animation, and the animator's second
 * custom event fires the shot. The shot goes to the nearest enemy in a narrow lane ahead, with
 * extra arrows to enemies around it, or flies straight if the lane is empty. The state field, the
 * touch subscriptions and the owner death subscription tie these steps together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CrowShotTheCrow : AbilityCooldownBase
{
    [SerializeField] private WithoutTargetBullet arrowWithoutTargetTemplate;
    [SerializeField] private ShotObject arrowWithTargetTemplate;
    [SerializeField] private ShotObject additionalArrowTemplate;
    [SerializeField] private Transform targetSelector;

    /// <summary>
    /// Set on each activation by GetTarget; Run clears it so an earlier choice does not carry over.
    /// </summary>
    private GamePerson target;

    
    public override bool IsActive { get { return false; } }

    public override AttackTypeEnum Type { get { return AttackTypeEnum.Second; } }

    /// <summary>
    /// From Ready, starts aiming and returns true. Calling again while in Wait only unsubscribes
    /// the aiming handlers and returns false. Any other state, or an owner that is dead or cannot
    /// act, returns false.
    /// </summary>
    public override bool Run()
    {
        target = null;
        if (CanActive && !owner.IsDeath)
        {
            if (state == AbilityState.Wait)
            {
                EndListenInput();
                return false;
            }
            else if (state == AbilityState.Ready)
            {
                // Removing before adding leaves a single HeroDead subscription even if Run is
                // called repeatedly.
                owner.OnDeath -= HeroDead;
                owner.OnDeath += HeroDead;
                Owner.StopMovement();
                StartListenInput();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Ends aiming 0.2 s later, and only if still waiting, so a touch handled in the meantime keeps
    /// its activation.
    /// </summary>
    public override void UpdateState()
    {
        StartCoroutine("DeffedEndListenInput");
    }

    private void StartListenInput()
    {
        AbilitySelected();

        // The hero's own input is off while aiming so the aiming touch does not also drive the
        // hero. HeroDead, the delayed end and ActivateAbility turn it back on.
        owner.DontListenInput();

        state = AbilityState.Wait;

        InputManager.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
        InputManager.Instance.OnTouchNotUIEvent += OnTouchToDirection;

        InputManager.Instance.OnTouchUIEvent -= OnTouchUI;
        InputManager.Instance.OnTouchUIEvent += OnTouchUI;
    }

    /// <summary>
    /// If the owner dies mid-aim, this drops the handlers, gives input back and returns to Ready so
    /// the ability is not left in Wait.
    /// </summary>
    void HeroDead(GamePerson oner)
    {
        EndListenInput();
        owner.ListenInput();
        if (state == AbilityState.Wait)
        {
            state = AbilityState.Ready;
        }
    }

    IEnumerator DeffedEndListenInput()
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
        InputManager.Instance.OnTouchNotUIEvent -= OnTouchToDirection;
        InputManager.Instance.OnTouchUIEvent -= OnTouchUI;
    }

    /// <summary>
    /// Maps the screen offset from hero to touch onto the ground plane: screen right becomes world
    /// +z and screen up becomes world -x. For example, a touch 100 px right of the hero gives a
    /// look offset of (0, 0, 100). ManualLockRotation holds this facing until ActivateAbility
    /// releases it.
    /// </summary>
    private void OnTouchToDirection(Vector2 touch)
    {
        owner.ManualLockRotation = true;

        var hero = Camera.main.WorldToScreenPoint(owner.Position);

        owner.CachedTransform.LookAt(Owner.Position + new Vector3(hero.y - touch.y, 0, touch.x - hero.x));
        StartAbilityAnimation();

        EndListenInput();
    }

    /// <summary>
    /// The Activating state stops a pending delayed end from undoing this aim. The second custom
    /// animation event then fires the shot.
    /// </summary>
    private void StartAbilityAnimation()
    {
        state = AbilityState.Activating;
        StartAnimation(Type);

        owner.Animator.OnCustomTwoCall -= ActivateAbility;
        owner.Animator.OnCustomTwoCall += ActivateAbility;
    }

    /// <summary>
    /// A tap on UI cancels aiming after 0.2 s instead of immediately.
    /// </summary>
    private void OnTouchUI(GameObject ui)
    {
        StartCoroutine("DeffedEndListenInput");
    }

    /// <summary>
    /// Runs on the animation event. Unsubscribing first makes it fire once per animation. The
    /// cooldown starts here rather than in Run, so an aim that is cancelled does not start it.
    /// </summary>
    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }

        owner.Animator.OnCustomTwoCall -= ActivateAbility;

        var parameters = Parameters;
        StartCooldown(parameters.Cooldown);
        target = GetTarget(30);

        owner.ManualLockRotation = false;
        ShotObject arrow;

        // With no target in the lane, a free arrow flies along the hero's facing, and the main
        // Damage below is built with a null target.
        if (target == null)
        {
            arrow = ObjectPoolController.Instantiate(arrowWithoutTargetTemplate.gameObject)
                .GetComponent<WithoutTargetBullet>();
            (arrow as WithoutTargetBullet).SetParams(Owner.CachedTransform.forward, false, 30);
        }
        else
        {
            arrow = ObjectPoolController.Instantiate(arrowWithTargetTemplate.gameObject)
                .GetComponent<ShotObject>();

            // Every other enemy within Radius of the main target gets its own arrow at
            // AroundDamageCoef. The target is removed from the list so it is not hit twice.
            var enemiesInRange = EnemyManager.Instance.GetEnemiesInRange(target.Position, parameters.Radius);
            enemiesInRange.Remove(target);
            foreach (var enemy in enemiesInRange)
            {
                var additionalArrow = ObjectPoolController.Instantiate(
                    additionalArrowTemplate.gameObject).GetComponent<ShotObject>();
                additionalArrow.Position = owner.ShotPivot.position;
                additionalArrow.Init(new Damage(owner, enemy, owner.DamageType,
                    owner.Damage* parameters.AroundDamageCoef));
                additionalArrow.StartFlight();
            }
        }

        arrow.Position = owner.ShotPivot.position;
        Damage damage = new Damage(owner, target, owner.DamageType,
            owner.Damage * parameters.TargetDamageCoef);
        arrow.Init(damage);

        owner.ListenInput();
        arrow.StartFlight();
        
        base.Run();
    }

    /// <summary>
    /// Narrows the enemies within range to a lane ahead of the hero, measured at the hero's height.
    /// It then picks the one with the smallest squared distance to this component's Position, and
    /// returns null when the lane is empty. It iterates backwards so RemoveAt does not skip
    /// entries.
    /// </summary>
    GamePerson GetTarget(float range)
    {
        var enemiesList = EnemyManager.Instance.GetEnemiesInRange(owner.Position, range);

        for (var i = enemiesList.Count - 1; i > -1; i--)
        {
            var enemyPos = enemiesList[i].Position;
            enemyPos.y = owner.Position.y;
            float angle = Mathf.Abs(Vector3.Angle(owner.CachedTransform.forward,
                (enemyPos - owner.Position).normalized));
            float distance = Vector3.Distance(enemyPos, owner.Position);
            // Enemies behind (over 90° off the facing) are dropped. Otherwise
            // sin(angle) * distance is the sideways distance from the facing line; anything more
            // than 1 unit off is dropped. E.g. 10 away at 10° gives 1.74 (dropped), and at 5°
            // gives 0.87 (kept).
            if (angle > 90 || Mathf.Sin(angle * Mathf.PI / 180) * distance > 1)
            {
                enemiesList.RemoveAt(i);
            }
        }

        if (enemiesList.Count == 0)
        {
            return null;
        }

        // choice nearest
        var nearestTarget = enemiesList[0];
        var minimumSqrDistance = (Position - nearestTarget.Position).sqrMagnitude;
        foreach (var enemy in enemiesList)
        {
            var sqrDistance = (Position - enemy.Position).sqrMagnitude;
            if (sqrDistance < minimumSqrDistance)
            {
                nearestTarget = enemy;
                minimumSqrDistance = sqrDistance;
            }
        }

        return nearestTarget;
    }
}
