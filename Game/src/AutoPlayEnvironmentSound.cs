using UnityEngine;

/// <summary>
/// Auto play environment sound.
///
/// NOT MODIFY THIS FILE!!!
/// </summary>
public class AutoPlayEnvironmentSound : CachedMonoBehaviour
{
	[SerializeField] EnvironmentSounds sound;
	[SerializeField] private AudioObject customAudioObject; 
	
	/// <summary>
	/// Plays once, at this object's position, attached to its transform.
	/// </summary>
	private void Start ()
	{
		AudioManager.PlayEnvironment(sound, CachedTransform, customAudioObject);
	}
}
