/*
 * Plain data record of a person's id, type, position, health, mana and experience, with properties
 * that give each stat as a 0 to 1 fraction.
 */
using UnityEngine;

public class PersonInfo
{
    public readonly long id;

    public readonly PersonType type;

    public Vector3 position;

    public bool isDeath;

    public int health = 1, maxHealth = 1;
    public int mana = 1, maxMana = 1;

    //experience
    public int experience = 1, experienceToNextLevel = 1, level = 1;

    public PersonInfo(long id, PersonType type)
    {
        this.id = id;
        this.type = type;
    }

    public float Health
    {
        // For example, 30 of 120 gives 0.25; a maximum of 0 or less is treated as 1, and the
        // result is clamped to 0 to 1.
        get { return Mathf.Clamp01(health / (float) Mathf.Max(1, maxHealth)); }
    }

    public float Mana
    {
        get { return Mathf.Clamp01(mana / (float) Mathf.Max(1, maxMana)); }
    }

    public float Experience
    {
        get { return Mathf.Clamp01(experience / (float) Mathf.Max(1, experienceToNextLevel)); }
    }

}
