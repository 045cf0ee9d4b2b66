using UnityEngine;

/// <summary>
/// Добавляет к урону врагов заданное процентное соотношение, действие проблемы длиться до заданной волны
/// </summary>
public class WaveDamageTrouble : WaveTroubleBase {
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
    /// Unlike the hero version, the sign here is positive. Example: base 40 with damageCoef 0.5
    /// adds 20.
    /// </summary>
    public override float GetDamage(float baseDamage) {
        return baseDamage * damageCoef;
    }
}
