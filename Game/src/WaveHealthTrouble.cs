using UnityEngine;

/// <summary>
/// Добавляет к здоровью врагов заданное процентное соотношение, действие проблемы длиться до заданной волны
/// </summary>
public class WaveHealthTrouble : WaveTroubleBase {
    /// <summary>
    /// Коэфициент здоровья
    /// </summary>
    [SerializeField]
    private float healthCoef = 0f;

    /// <summary>
    /// Коэфициент здоровья
    /// </summary>
    public float HealthCoef { get { return healthCoef; } }

    /// <summary>
    /// Adding 0.5 before the int cast rounds half up for non-negative products. Example: base 90
    /// with healthCoef 0.25 gives 22.5, stored as 23.
    /// </summary>
    public override int GetMaxHealth(int baseHealth) {
        return (int)(baseHealth * healthCoef + 0.5f);
    }
}
