/*
 * Mage character class whose damage and critical chance grow with Intelligence. Health and Mana
 * are plain stored values.
 */
using System.Linq;
using UnityEngine;

public sealed class Mage : CharacterClass
{
    [SerializeField]
    private int baseAttackRange;
    [SerializeField]
    private int damageCoef = 10;
    [SerializeField]
    private float criticalDamageChanceCoef = 0.01f;

    public override CharacterClassEnum ClassType
    {
        get
        {
            return CharacterClassEnum.Mage;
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

    /// <summary>
    /// Intelligence times damageCoef is added to baseDamage, then the sum is scaled by
    /// parametersCoef, never by less than 1. With base 20, Intelligence 5 and coef 10, the result
    /// is (20 + 50) × 1 = 70.
    /// </summary>
    public override float Damage
    {
        get
        {
            return (baseDamage + Intelligence * damageCoef) * Mathf.Max(1f, parametersCoef);
        }
    }

    public override float CriticalDamageChance
    {
        get
        {
            return baseCriticalDamageChance + Intelligence * criticalDamageChanceCoef + 1f;
        }
    }

    public override int AttackRange
    {
        get
        {
            return baseAttackRange;
        }
    }
}
