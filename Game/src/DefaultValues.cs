using UnityEngine;

/// <summary>
/// Класс параметров по умолчанию.
/// </summary>
public class DefaultValues : CachedMonoBehaviour 
{
	#region static properties
    [SerializeField]
	private CharacterClass preferences;
	public CharacterClass Preferences { get { return this.preferences; } }		/// Параметры по умолчанию.
	#endregion
  
    #region methods
	#region monobehaviour methods
	private void Start () 
	{
		// Removes this component at Start, so Preferences can only be read from it before then.
		Destroy(this);
	}
	#endregion
	#endregion
}
