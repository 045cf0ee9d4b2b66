using Apex.Steering;
using UnityEngine;

/// <summary>
/// Определение скорости юнита
/// </summary>
public class OneSpeed : CachedMonoBehaviour, IDefineSpeed
{
    #region Inspector
    [SerializeField]
    private float speed = 10f;
    #endregion

    /// <summary>
    /// Скорость
    /// </summary>
    public float Speed
    {
        get { return speed; }
        // No clamping. MovementAgent.Speed maps NaN to 0 before the value reaches here, but
        // negatives are stored as given.
        set { speed = value; }
    }
    /// <summary>
    /// Минимальная скорость
    /// </summary>
    public float minimumSpeed
    {
        get { return 1.0f; }
    }
    /// <summary>
    /// Максимальная скорость
    /// </summary>
    public float maximumSpeed
    {
        get { return speed; }
    }


    public void SignalStop()
    {
    }

    public float GetPreferredSpeed(Vector3 currentMovementDirection)
    {
        return speed;
    }
}
