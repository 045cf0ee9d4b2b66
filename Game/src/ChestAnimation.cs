using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component runs no logic.
/// </summary>
public class ChestAnimation : CachedMonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    
    }
    
    private void Update()
    {
    
    }

}
