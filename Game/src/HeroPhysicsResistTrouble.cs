using UnityEngine;

/// <summary>
/// Добавляет к сопротивлению героя заданное процентное соотношение, действие проблемы длиться заданное время
/// </summary>
public class HeroPhysicsResistTrouble : HeroTroubleBase {
    /// <summary>
    /// Коэфициент сопротивления физическим атакам
    /// </summary>
    [SerializeField]
    private float physicsResistCoef = 0f;

    /// <summary>
    /// Коэфициент сопротивления физическим атакам
    /// </summary>
    public float PhysicsResistCoef { get { return physicsResistCoef; } }

    /// <summary>
    /// Lowers resistance by a share of the base. Example: base 20 with physicsResistCoef 0.25 gives
    /// -5, which leaves 15.
    /// </summary>
    public override float GetPhysicsResist(float basePhysicsResist) {
        return -basePhysicsResist * physicsResistCoef;
    }
}
