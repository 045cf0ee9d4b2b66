using UnityEngine;

/// <summary>
/// Добавляет к скорости передвижения заданное процентное соотношение, действие проблемы длиться заданное время
/// </summary>
public class HeroMoveSpeedTrouble : HeroTroubleBase {
    /// <summary>
    /// Коэфициент скорости передвижения
    /// </summary>
    [SerializeField]
    private float moveSpeedCoef = 0f;

    /// <summary>
    /// Коэфициент скорости передвижения
    /// </summary>
    public float MoveSpeedCoef { get { return moveSpeedCoef; } }

    /// <summary>
    /// Returns a negative share of the base. Example: base speed 5 with moveSpeedCoef 0.4 gives -2,
    /// so 3 in total.
    /// </summary>
    public override float GetMoveSpeed(float baseMoveSpeed) {
        return -baseMoveSpeed * moveSpeedCoef;
    }
}
