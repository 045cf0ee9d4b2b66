using UnityEngine;

/// <summary>
/// Добавляет к атрибутам героя заданное процентное соотношение, действие проблемы длиться заданное время
/// </summary>
public class HeroGeneralTrouble : HeroTroubleBase {
    /// <summary>
    /// Коэфициент силы
    /// </summary>
    [SerializeField]
    private float strengthCoef = 0f;

    /// <summary>
    /// Коэфициент ловкости
    /// </summary>
    [SerializeField]
    private float agilityCoef = 0f;

    /// <summary>
    /// Коэфициент интеллекта
    /// </summary>
    [SerializeField]
    private float intelligenceCoef = 0f;

    /// <summary>
    /// Коэфициент силы
    /// </summary>
    public float StrengthCoef { get { return strengthCoef; } }
    
    /// <summary>
    /// Коэфициент ловкости
    /// </summary>
    public float AgilityCoef { get { return agilityCoef; } }

    /// <summary>
    /// Коэфициент интеллекта
    /// </summary>
    public float IntelligenceCoef { get { return intelligenceCoef; } }

    /// <summary>
    /// Each attribute has its own coefficient and returns a negative share of its base. Example:
    /// base strength 30 with strengthCoef 0.1 gives -3, so the container reports 27.
    /// </summary>
    public override float GetStrength(float baseStrength) {
        return -(baseStrength * strengthCoef);
    }

    public override float GetAgility(float baseAgility) {
        return -(baseAgility * agilityCoef);
    }

    public override float GetIntelligence(float baseIntelligence) {
        return -(baseIntelligence * intelligenceCoef);
    }
}
