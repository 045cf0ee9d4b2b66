/*
 * Projector variant: ignores ability settings and plays by activating its object.
 */
using UnityEngine;

public class AbilitiesProjector : AbilitiesParticleSystem
{ 
	public override void SettingUPSystem(IAbility ability)
    {
        
    }
    
    public override void Play()
    {
        gameObject.SetActive(true);    
    }
}
