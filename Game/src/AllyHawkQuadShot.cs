/*
 * Multi-shot ability: after Run, each second custom animation event fires one pooled bullet. Each
 * bullet's damage is scaled by the next entry of Parameters.NumberShotDamageCoef. If the stored
 * target has died, a replacement is sought in a strip in front of the owner within attack range.
 */
using UnityEngine;

public class AllyHawkQuadShot : AllyAbilityBase
{
    [SerializeField]
    private ShotObject bulletTemplate;

    private int shotNumber;

    private GamePerson currentTarget;

    public override AttackTypeEnum Type { get { return AttackTypeEnum.Second; } }

    public override bool IsActive { get { return false; } }

    public override bool Run()
    {
        if (!CanActive || owner.IsDeath)
        {
            return false;
        }
        currentTarget = owner.LastTarget;
        if (!owner.IsValidLastTarget)
        {
            return false;
        }
        StartAnimation(Type);
        owner.Animator.OnCustomTwoCall -= ActivateAbility;
        owner.Animator.OnCustomTwoCall += ActivateAbility;
        // Restarts the volley at the first coefficient.
        shotNumber = 0;
        return true;
    }

    public override void Stop()
    {
    }

    private void ActivateAbility()
    {
        if (owner == null || owner.IsDeath)
        {
            return;
        }
        var currentParameters = Parameters;
        var bullet = ObjectPoolController.Instantiate(bulletTemplate.gameObject).GetComponent<ShotObject>();
        bullet.Position = owner.ShotPivot.position;
        if (currentTarget == null || currentTarget.IsDeath)
        {
            currentTarget = GetNewTarget(owner, owner.AttackRange);
        }
        if (currentTarget != null && !currentTarget.IsDeath)
        {
            // With an owner Damage of 40 and a coefficient of 0.5 at this shotNumber, the Damage
            // carries 20.
            var damage = new Damage(owner, currentTarget, owner.DamageType, owner.Damage * currentParameters.NumberShotDamageCoef[shotNumber], null, null);
            bullet.Init(damage);
            bullet.StartFlight();
        }
        else
        {
            ObjectPoolController.Destroy(bullet.gameObject);
        }
        // Advances even when no target was found, so the volley ends after as many events as there
        // are coefficients. A bullet without a target goes back to the pool.
        shotNumber++;
        if (shotNumber >= currentParameters.NumberShotDamageCoef.Length)
        {
            owner.Animator.OnCustomTwoCall -= ActivateAbility;
        }
    }

    private GamePerson GetNewTarget(CachedMonoBehaviour from, float radius)
    {
        // Returns the first enemy in range that also lies in the forward strip, in the order
        // EnemyManager returns them.
        var allEnemyInrange = SingletonMonoBehaviour<EnemyManager>.Instance.GetEnemiesInRange(from.Position, radius);
        foreach (var enemy in allEnemyInrange)
        {
            if (InTheOffensiveZone(enemy.Position, from, radius))
            {
                return enemy;
            }
        }
        return null;
    }

    private bool InTheOffensiveZone(Vector3 enemyPos, CachedMonoBehaviour from, float radius)
    {
        // Vector3.Angle yields 0 to 180 degrees, converted here to radians for Mathf.Cos and
        // Mathf.Sin.
        var radianAngle = Vector3.Angle(enemyPos - from.Position, from.CachedTransform.forward) * Mathf.PI / 180;
        var diagonal = Vector3.Distance(enemyPos, from.Position);
        // Splits the distance into a part along forward (cos) and a sideways part (sin); behind
        // the owner the forward part is negative and rejected. At 6 units and 30°: 5.2 forward, 3
        // sideways, inside if radius exceeds 5.2.
        var vertDist = diagonal * Mathf.Cos(radianAngle);
        var horDist = diagonal * Mathf.Sin(radianAngle);
        return (vertDist < radius && vertDist >= 0 && horDist < 4 && horDist >= 0);
    }
}
