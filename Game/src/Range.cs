/*
 * Ranged character class whose damage and critical chance grow with Agility. Its attack range is
 * the serialized baseAttackRange, and Health and Mana are plain stored values.
 */
using System;
using System.Linq;
using UnityEngine;

public sealed class Range : CharacterClass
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
            return CharacterClassEnum.Range;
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
            return (baseDamage + Agility * damageCoef) * Mathf.Max(1f, parametersCoef);
        }
    }

    /// <summary>
    /// Adds Agility times criticalDamageChanceCoef and a flat 1 to the base. A base of 0.05 with
    /// Agility 10 at 0.01 gives 1.15.
    /// </summary>
    public override float CriticalDamageChance
    {
        get
        {
            return baseCriticalDamageChance + Agility * criticalDamageChanceCoef + 1f;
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
