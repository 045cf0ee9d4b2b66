/*
 * A serializable key/value store that pairs ParameterEnum keys with string values in two parallel
 * lists. Typed getters parse the stored string on every read and fall back to a default when the
 * key is absent. Some results are scaled by static coefficients on Hero. CopyFrom replaces the
 * whole content, SetValues merges another set into this one, and Info renders every stored key as
 * a localized, color-tagged line.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

[System.Serializable]
public class Parameters
{
    /// <summary>
    /// keys[i] is paired with values[i]; every method that changes one list changes the other at
    /// the same index, so lookups go through keys.IndexOf.
    /// </summary>
    [SerializeField]
    List<ParameterEnum> keys = new List<ParameterEnum>();
    [SerializeField]
    List<string> values = new List<string>();

    /// <summary>
    /// Bracketed color tags placed in front of a value and closed with "[-]"; only
    /// ADDITIONAL_PARAMATER_COLOR_HEX is used inside this class.
    /// </summary>
    public static string MAIN_PARAMATER_COLOR_HEX = "[00A300]";
    public static string ADDITIONAL_PARAMATER_COLOR_HEX = "[E6E600]";
    public static string POSITIVE_PARAMETER_COLOR_HEX = "[00FF00]";
    public static string NEGATIVE_PARAMETER_COLOR_HEX = "[FF0000]";

    /// <summary>
    /// Produces one line per stored key in stored order and trims the trailing newline. A key with
    /// no case in GetParameterInfo yields an empty string, which leaves a blank line if it is in
    /// the middle and disappears if it is last.
    /// </summary>
    public string Info
    {
        get
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < keys.Count; i++)
            {
                builder.Append(GetParameterInfo(keys[i]));
                builder.Append('\n');
            }

            return builder.ToString().TrimEnd('\n');
        }
    }

    public void CopyFrom(Parameters source)
    {
        // New lists are built, so later edits to either object do not show up in the other's
        // lists.
        keys = new List<ParameterEnum>(source.keys);
        values = new List<string>(source.values);
    }

    /// <summary>
    /// Merges the source into this object. Existing keys get the source value, and new keys are
    /// inserted at index 0 in both lists. For example, this [A] merged with source [B, C] becomes
    /// [B, A] and then [C, B, A], so new keys end up ahead in reverse source order.
    /// </summary>
    public void SetValues(Parameters sourceValue)
    {
        foreach (ParameterEnum filed in sourceValue.keys)
        {
            if (!keys.Contains(filed))
            {
                keys.Insert(0, filed);
                // The value is looked up by the key's first index in the source, so if the source
                // holds a key twice, the first occurrence's value wins.
                values.Insert(0, sourceValue.values[sourceValue.keys.IndexOf(filed)]);
            }
            else
            {
                values[keys.IndexOf(filed)] = sourceValue.values[sourceValue.keys.IndexOf(filed)];
            }

        }
    }

    public void Clear()
    {
        keys.Clear();
        values.Clear();
    }

    public int Count
    {
        get
        {
            return keys.Count;
        }
    }

    public bool IsContains(ParameterEnum key)
    {
        return keys.Contains(key);
    }

    public float Time
    {
        get
        {
            // Durations and amounts default to 0 when absent, while multiplier coefficients
            // default to 1 so that a missing key leaves a value unchanged. CriticalChanceCoef and
            // MoveSpeedCoef default to 0 instead.
            return GetFloat(ParameterEnum.TIME, 0);
        }
    }

    public float Cooldown
    {
        get
        {
            // The static Hero.coolDownCoef is read on every access. For example, a coefficient of
            // 0.8 with a stored "10" yields 8.
            return Hero.coolDownCoef * GetFloat(ParameterEnum.COOLDOWN, 0);
        }
    }

    public float StunTime
    {
        get
        {
            return GetFloat(ParameterEnum.STUN_TIME, 0);
        }
    }

    public float Duration
    {
        get
        {
            return GetFloat(ParameterEnum.DURATION, 0);
        }
    }

    public float Radius
    {
        get
        {
            return GetFloat(ParameterEnum.RADIUS, 0);
        }
    }

    public float ArmorCoef
    {
        get
        {
            return GetFloat(ParameterEnum.ARMOR_COEF, 1);
        }
    }

    public float MagicResistCoef
    {
        get
        {
            return GetFloat(ParameterEnum.MAGIC_RESIST_COEF, 1);
        }
    }

    public float PhysicsResistCoef
    {
        get
        {
            return GetFloat(ParameterEnum.PHYSICS_RESIST_COEF, 1);
        }
    }

    public float DamageCoef
    {
        get
        {
            return GetFloat(ParameterEnum.DAMAGE_COEF, 1);
        }
    }

    public float TargetDamageCoef
    {
        get
        {
            return GetFloat(ParameterEnum.TARGET_DAMAGE_COEF, 1);
        }
    }

    public float AroundDamageCoef
    {
        get
        {
            return GetFloat(ParameterEnum.AROUND_DAMAGE_COEF, 1);
        }
    }

    public float[] NumberShotDamageCoef
    {
        get
        {
            // When the key is absent, a new one-element array of 1 is returned on every call.
            return GetFloatArray(ParameterEnum.NUMBER_SHOT_DAMAGE_COEF, new[] { 1f });
        }
    }

    public float AttackSpeedCoef
    {
        get
        {
            return GetFloat(ParameterEnum.ATTACK_SPEED_COEF, 1);
        }
    }

    public float CriticalChanceCoef
    {
        get
        {
            return GetFloat(ParameterEnum.CRITICAL_CHANCE_COEF, 0);
        }
    }

    public float SlowdownMoveCoef
    {
        get
        {
            return GetFloat(ParameterEnum.SLOWDOWN_MOVE_COEF, 1);
        }
    }

    public float Damage
    {
        get
        {
            return GetFloat(ParameterEnum.DAMAGE, 0);
        }
    }

    public float DamagePerSecond
    {
        get
        {
            return GetFloat(ParameterEnum.DAMAGE_PER_SECOND, 0);
        }
    }

    public int ManaCost
    {
        get
        {
            // Multiplies first and then truncates with the int cast. For example, a coefficient of
            // 0.9 with a stored "25" gives 22.5, which becomes 22.
            return (int)(Hero.manaCostCoef * GetInt(ParameterEnum.MANA_COST, 0));
        }
    }

    public int EnemyCount
    {
        get
        {
            return GetInt(ParameterEnum.ENEMY_COUNT, 0);
        }
    }
    public float MoveSpeedCoef
    {
        get
        {
            return GetFloat(ParameterEnum.MOVE_SPEED_COEF, 0);
        }
    }

    float GetFloat(ParameterEnum key, float defaultValue)
    {
        // Convert.ToSingle parses with the current culture, so whether a decimal point or a
        // decimal comma is accepted depends on the device locale. A malformed string throws
        // FormatException.
        return keys.Contains(key) ? System.Convert.ToSingle(values[keys.IndexOf(key)]) : defaultValue;
    }

    int GetInt(ParameterEnum key, int defaultValue)
    {
        // Convert.ToInt32 accepts only whole numbers, so a stored "1.5" throws FormatException
        // instead of rounding.
        return keys.Contains(key) ? System.Convert.ToInt32(values[keys.IndexOf(key)]) : defaultValue;
    }

    float[] GetFloatArray(ParameterEnum key, float[] defaultValue)
    {
        if (!keys.Contains(key))
        {
            // An absent key returns the caller's default, while a key that is present but empty
            // returns a zero-length array, not the default.
            return defaultValue;
        }
        if (values[keys.IndexOf(key)].IsNullOrEmpty())
        {
            return new float[0];
        }
        // Values are comma-separated, for example "1,0.5,0.25" gives {1, 0.5, 0.25}. Because the
        // split happens on commas, a decimal comma cannot be used inside a single element.
        var strValues = values[keys.IndexOf(key)].Split(',');
        var floatValues = new float[strValues.Length];
        for (int i = 0; i < strValues.Length; i++)
        {
            floatValues[i] = System.Convert.ToSingle(strValues[i]);
        }
        return floatValues;
    }

    /// <summary>
    /// Each line is a localized label, a colon, the color tag, the value and the closing "[-]".
    /// Coefficients are multiplied by 100 and shown with "%", so 0.75 appears as 75%.
    /// </summary>
    string GetParameterInfo(ParameterEnum parameter)
    {
        switch (parameter)
        {
            case ParameterEnum.TIME:
                return "Abilities_Parameters_time".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + Time + "[-]";
            case ParameterEnum.COOLDOWN:
                return "Abilities_Parameters_cooldown".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + Cooldown + "[-]";
            case ParameterEnum.STUN_TIME:
                return "Abilities_Parameters_stunTime".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + StunTime + "[-]";
            case ParameterEnum.DURATION:
                return "Abilities_Parameters_duration".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + Duration + "[-]";
            case ParameterEnum.RADIUS:
                return "Abilities_Parameters_radius".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + Radius + "[-]";
            case ParameterEnum.ARMOR_COEF:
                return "Abilities_Parameters_armorCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + ArmorCoef * 100 + "%[-]";
            case ParameterEnum.DAMAGE_COEF:
                return "Abilities_Parameters_damageCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + DamageCoef * 100 + "%[-]";
            case ParameterEnum.TARGET_DAMAGE_COEF:
                return "Abilities_Parameters_targetDamageCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + TargetDamageCoef * 100 + "%[-]";
            case ParameterEnum.AROUND_DAMAGE_COEF:
                return "Abilities_Parameters_aroundDamageCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + AroundDamageCoef * 100 + "%[-]";
            case ParameterEnum.NUMBER_SHOT_DAMAGE_COEF:
                var damageAroundCoefs = NumberShotDamageCoef;
                var damageString = string.Empty;
                foreach (float value in damageAroundCoefs)
                {
                    // For {1, 0.5} this builds "100% /50% /". TrimEnd then strips the last slash,
                    // leaving a trailing space, and an empty array gives an empty value.
                    damageString += value * 100 + "% /";
                }
                return "Abilities_Parameters_numberShorDamageCoef".Localized() + ": " + 
                    ADDITIONAL_PARAMATER_COLOR_HEX + damageString.TrimEnd('/') + "[-]";
            case ParameterEnum.ATTACK_SPEED_COEF:
                return "Abilities_Parameters_attackSpeedCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + AttackSpeedCoef * 100 + "%[-]";
            case ParameterEnum.CRITICAL_CHANCE_COEF:
                return "Abilities_Parameters_criticalChanceCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + CriticalChanceCoef * 100 + "%[-]";
            case ParameterEnum.SLOWDOWN_MOVE_COEF:
                return "Abilities_Parameters_slowdownMoveCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + SlowdownMoveCoef * 100 + "%[-]";
            case ParameterEnum.DAMAGE:
                return "Abilities_Parameters_damage".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + Damage + "[-]";
            case ParameterEnum.DAMAGE_PER_SECOND:
                return "Abilities_Parameters_damagePerSecond".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + DamagePerSecond + "[-]";
            case ParameterEnum.MANA_COST:
                return "Abilities_Parameters_manaCost".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + ManaCost + "[-]";
            case ParameterEnum.ENEMY_COUNT:
                return "Abilities_Parameters_enemyCount".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + EnemyCount + "[-]";
            case ParameterEnum.MOVE_SPEED_COEF:
                return "Abilities_Parameters_moveSpeedCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + MoveSpeedCoef * 100 + "%[-]";
            case ParameterEnum.MAGIC_RESIST_COEF:
                return "Abilities_Parameters_magicResistCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + MagicResistCoef * 100 + "%[-]";
            case ParameterEnum.PHYSICS_RESIST_COEF:
                return "Abilities_Parameters_physicsResistCoef".Localized() + ": " + ADDITIONAL_PARAMATER_COLOR_HEX + PhysicsResistCoef * 100 + "%[-]";

            default:
                // Keys without a case here, and any other enum values, produce no text.
                return string.Empty;
        }
    }
}
