/*
 * Rogue character class that scales damage and critical chance with Agility. Health and Mana are
 * plain stored values.
 */
using System.Linq;
using UnityEngine;


public sealed class Rogue : CharacterClass
{
    [SerializeField]
    private int damageCoef = 10;
    [SerializeField]
    private float criticalDamageChanceCoef = 0.01f;

    public override CharacterClassEnum ClassType
    {
        get
        {
            return CharacterClassEnum.Rogue;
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
    /// A parametersCoef below 1 is treated as 1, so it can only raise damage. Base 10, Agility 4,
    /// coef 10 and parametersCoef 1.5 give (10 + 40) × 1.5 = 75.
    /// </summary>
    public override float Damage
    {
        get
        {
            return (baseDamage + Agility * damageCoef) * Mathf.Max(1f, parametersCoef);
        }
    }

    public override float CriticalDamageChance
    {
        get
        {
            return baseCriticalDamageChance + Agility * criticalDamageChanceCoef + 1f;
        }
    }
}
