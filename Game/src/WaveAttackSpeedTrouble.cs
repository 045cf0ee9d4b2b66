using UnityEngine;

/// <summary>
/// Добавляет к скорости атаки врагов заданное процентное соотношение, действие проблемы длиться до заданной волны
/// </summary>
public class WaveAttackSpeedTrouble : WaveTroubleBase {
    /// <summary>
    /// Коэфициент скорости атаки
    /// </summary>
    [SerializeField]
    private float attackSpeedCoef = 0f;

    /// <summary>
    /// Коэфициент скорости атаки
    /// </summary>
    public float AttackSpeedCoef { get { return attackSpeedCoef; } }

    /// <summary>
    /// A positive share raises enemy attack speed. Example: base 1.5 with attackSpeedCoef 0.2 gives
    /// 0.3, so 1.8 in total.
    /// </summary>
    public override float GetAttackSpeed(float baseAttackSpeed) {
        return baseAttackSpeed * attackSpeedCoef;
    }
}
