/*
 * Burst of shots at the last target. Run needs a valid last target and starts the second attack
 * animation, and each second custom event of that animation fires one bullet. shotNumber indexes
 * NumberShotDamageCoef for that bullet's damage multiplier. The handler stays subscribed until
 * every entry has been used.
 */
using UnityEngine;

public class HawkQuadShot : AbilityCooldownBase
{
    [SerializeField] private ShotObject bulletTemplate;
    /// <summary>
    /// Shots fired in the current burst; Run resets it to 0.
    /// </summary>
    private int shotNumber;
    private GamePerson currentTarget;

    /// <summary>
    /// Возвращает значение, указывающее включена ли способность
    /// </summary>
    public override bool IsActive { get { return false; } }
    /// <summary>
    /// Возвращает тип атаки, при которой срабатывает способность
    /// </summary>
    public override AttackTypeEnum Type { get { return AttackTypeEnum.Second; } }

    /// <summary>
    /// Выполняет команду активации способности, возвращает значение, указывающее прошло ли успешно выполнение команды
    /// </summary>
    public override bool Run()
    {
        if (CanActive && !owner.IsDeath)
        {
            currentTarget = owner.LastTarget;
            if (owner.IsValidLastTarget)
            {
                state = AbilityState.Activating;

                StartAnimation(Type);
                owner.Animator.OnCustomTwoCall -= ActivateAbility;
                owner.Animator.OnCustomTwoCall += ActivateAbility;
                shotNumber = 0;
                return true;
            }
        }
        return false;
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }
        // Input stays off for the whole burst; the last shot turns it back on.
        owner.DontListenInput();
        
        var parameters = Parameters;

        var bullet = ObjectPoolController.Instantiate(bulletTemplate.gameObject)
            .GetComponent<ShotObject>();
        bullet.Position = owner.ShotPivot.position;
        // A dead or missing target is replaced by the first enemy within AttackRange inside the
        // frontal zone, not the nearest one.
        if (currentTarget == null || currentTarget.IsDeath)
        {
            currentTarget = GetNewTarget(owner, owner.AttackRange);
        }
        // With no target this shot is skipped but still counted, and its bullet goes back to the
        // pool.
        if (currentTarget != null && !currentTarget.IsDeath)
        {
            Damage damage = new Damage(owner, currentTarget, owner.DamageType,
            owner.Damage * parameters.NumberShotDamageCoef[shotNumber]);
            bullet.Init(damage);
            bullet.StartFlight();
        }
        else
        {
            ObjectPoolController.Destroy(bullet.gameObject);
        }
        
        shotNumber++;
        
        // base.Run runs once per burst, on the first shot. For example, with four coefficients,
        // events 1 to 4 each fire a shot, and the fourth restores input, starts the cooldown and
        // unsubscribes.
        if (shotNumber == 1)
        {
            base.Run();
        }
        if (shotNumber >= parameters.NumberShotDamageCoef.Length)
        {
            owner.ListenInput();
            StartCooldown(parameters.Cooldown);
            owner.Animator.OnCustomTwoCall -= ActivateAbility;
        }
    }

    /// <summary>
    /// Returns the first list entry inside the frontal zone, so the result follows EnemyManager's
    /// ordering; returns null if none qualifies.
    /// </summary>
    private GamePerson GetNewTarget(CachedMonoBehaviour from, float radius)
    {
        var enemiesList = EnemyManager.Instance.GetEnemiesInRange(from.Position, radius);
        foreach (var enemy in enemiesList)
        {
            if (InTheOffensiveZone(enemy.Position, from, radius))
            {
                return enemy;
            }
        }
        return null;
    }
    /// <summary>
    /// The forward part of the offset (distance × cos) must be in [0, radius) and the sideways part
    /// (distance × sin) under 4.
    /// </summary>
    private bool InTheOffensiveZone(Vector3 enemyPosition, CachedMonoBehaviour from, float radius)
    {
        var angle = Vector3.Angle(enemyPosition - from.Position, from.CachedTransform.forward) * Mathf.PI / 180;
        var distance = Vector3.Distance(enemyPosition, from.Position);
        var tempDist = distance * Mathf.Cos(angle);
        var tempHeight = distance * Mathf.Sin(angle);
        return tempDist < radius && tempDist >= 0 && tempHeight < 4 && tempHeight >= -4;
    }
}
