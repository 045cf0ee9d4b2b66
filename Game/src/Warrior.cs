/*
 * Warrior character class that scales damage and critical chance with Strength. Health and Mana
 * are plain stored values.
 */
using System.Linq;
using UnityEngine;

public sealed class Warrior : CharacterClass
{
    [SerializeField]
    private int damageCoef = 10;
    [SerializeField]
    private float criticalDamageChanceCoef = 0.01f;

    public override CharacterClassEnum ClassType
    {
        get
        {
            return CharacterClassEnum.Warrior;
        }
    }

    public override int Health
    {
        get;
        set;
    }

    public override int Mana
    {
        get;
        set;
    }

    public override float Damage
    {
        get
        {
            return (baseDamage + Strength * damageCoef) * Mathf.Max(1f, parametersCoef);
        }
    }

    /// <summary>
    /// Adds Strength times criticalDamageChanceCoef and a flat 1 to the base. A base of 0 with
    /// Strength 20 at 0.01 gives 1.2.
    /// </summary>
    public override float CriticalDamageChance
    {
        get
        {
            return baseCriticalDamageChance + Strength * criticalDamageChanceCoef + 1f;
        }
    }
}
