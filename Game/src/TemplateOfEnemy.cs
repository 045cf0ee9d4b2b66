/*
 * Holds a character class and a chest id in the scene and removes this component on Start.
 */
using UnityEngine;

public class TemplateOfEnemy : CachedMonoBehaviour
{
    [SerializeField]
    private CharacterClass preferences;

    public string chestId = string.Empty;

    public CharacterClass Preferences
    {
        get { return preferences; }
        set { preferences = value; }
    } 

    void Start()
    {
        Destroy(this);
    }
}
