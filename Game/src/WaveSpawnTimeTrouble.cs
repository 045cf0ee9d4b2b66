using UnityEngine;

/// <summary>
/// Добавляет ко времени между спавном одного врага заданное процентное соотношение, действие проблемы длиться до заданной волны
/// </summary>
public class WaveSpawnTimeTrouble : WaveTroubleBase {
    /// <summary>
    /// Коэфициент времени между спавном
    /// </summary>
    [SerializeField]
    private float spawnTimeCoef = 0f;

    /// <summary>
    /// Коэфициент времени между спавном
    /// </summary>
    public float SpawnTimeCoef { get { return spawnTimeCoef; } }

    /// <summary>
    /// Получить интервал времени между спавнами одного врага
    /// </summary>
    public float GetIntervalBetweenOneEnemySpawn(float baseIntervalBetweenOneEnemySpawn) {
        // Returns the whole interval rather than a change, and the container never calls it.
        // Example: a base of 2 seconds with spawnTimeCoef 1.5 gives 3 seconds.
        return baseIntervalBetweenOneEnemySpawn * spawnTimeCoef;
    }
}
