using UnityEngine;

/// <summary>
/// Добавляет к урону героя заданное процентное соотношение, действие проблемы длиться заданное время
/// </summary>
public class HeroDamageTrouble : HeroTroubleBase {
    /// <summary>
    /// Коэфициент урона
    /// </summary>
    [SerializeField]
    private float damageCoef = 0f;

    /// <summary>
    /// Коэфициент урона
    /// </summary>
    public float DamageCoef { get { return damageCoef; } }

    /// <summary>
    /// The negative result lowers the hero's damage. Example: base 50 with damageCoef 0.2 gives
    /// -10, so 40 in total.
    /// </summary>
    public override float GetDamage(float baseDamage) {
        return -baseDamage * damageCoef;
    }
}
