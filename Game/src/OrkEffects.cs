/*
 * Plays the hummerLightning particle whenever the character's animation raises its first custom
 * event; the required animation component is fetched lazily.
 */
using UnityEngine;

[RequireComponent(typeof(GamePersonAnimation))]
public class OrkEffects : CachedMonoBehaviour 
{
    [SerializeField]
    private ParticleSystem hummerLightning;
    
    private GamePersonAnimation gpAnimation;	
	private GamePersonAnimation GpAnimation
	{
		get { return this.gpAnimation ?? (this.gpAnimation = this.GetComponent<GamePersonAnimation>()); }
	}

    private void Start()
    {		
        GpAnimation.OnCustomOneCall += this.ActivateLightning;
    }

    private void ActivateLightning() 
    {
		this.hummerLightning.Play();
    }
}
