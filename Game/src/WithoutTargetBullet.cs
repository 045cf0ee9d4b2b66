/*
 * A straight shot with no homing target. It flies along a fixed direction up to a distance limit
 * and damages any living Enemy it touches, passing through enemies when immortal.
 */
using UnityEngine;

public class WithoutTargetBullet : ShotObject
{
    private Vector3? direction;
    private Vector3 startPosition = Vector3.zero;

    private bool isImmortal = false;

    /// <summary>
    /// Must be called before StartFlight, because Update reads direction.Value.
    /// </summary>
    public void SetParams(Vector3 direction, bool isImmortal = false, float distance = 30f)
    {
        this.direction = direction.normalized;
        this.isImmortal = isImmortal;

        // Stores the squared limit in dist for comparison with sqrMagnitude; the default 30
        // becomes 900.
        dist = distance * distance;
    }

    protected override void OnTriggerEnter(Collider col)
    {
        Enemy enemy = col.gameObject.GetComponent<Enemy>();

        if (enemy != null && !enemy.IsDeath)
        {
            if (SingletonMonoBehaviour<AttackManager>.Instance != null)
            {
                SingletonMonoBehaviour<AttackManager>.Instance.Hit(damage.Aggressor, enemy, damage.Type, damage.Amount,
                    damage.PositiveCallback, damage.NegativeCallback);
            }

            // An immortal bullet keeps flying after a hit and can damage several enemies.
            if (!isImmortal)
            {
                EndFlight();
                Parent = enemy.CachedTransform;
                StartCoroutine("DestroySelf");
            }
        }
    }

    /// <summary>
    /// Keeps only the damage; no target or death subscription is set.
    /// </summary>
    public override void Init(Damage damage)
    {
        this.damage = damage;
    }

    public override void StartFlight()
    {
        base.StartFlight();
        startPosition = Position;
    }

    protected override void Update()
    {
        if (!isStart) return;

        if ((startPosition - Position).sqrMagnitude < dist)
        {
            Position += speed * direction.Value * Time.deltaTime;
        }
        else
        {
            EndFlight();
            StartCoroutine("DestroySelf");
        }

        CachedTransform.LookAt(Position + direction.Value);
    }
}
