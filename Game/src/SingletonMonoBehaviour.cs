using UnityEngine;

/// <summary>
/// Base of the scene managers: one live instance of T, reached through Instance.
/// Awake registers the object; a later Awake of another T takes over the registration (the
/// older object stays alive, a warning is logged). Managers that must keep the first instance
/// test Instance before calling base.Awake (GameManager), and scenes that must not make a
/// second copy test DoesInstanceExist before instantiating (Startup).
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	/// <summary>
	/// The registered instance. When none is registered, or it was destroyed, the first live T in
	/// the loaded scenes is looked up and registered, so managers whose Awake skips base.Awake
	/// (or has not run yet) are still found. Null when no T exists.
	/// </summary>
	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = Object.FindObjectOfType<T>();
			}

			return instance;
		}
	}

	/// <summary>
	/// True when a live T exists (registered or found in the loaded scenes).
	/// </summary>
	public static bool DoesInstanceExist()
	{
		return Instance != null;
	}

	protected virtual void Awake()
	{
		if (instance != null && !ReferenceEquals(instance, this))
		{
			Debug.LogWarning(string.Format("SingletonMonoBehaviour<{0}>: a second instance ({1}) replaces {2}.", typeof(T).Name, name, instance.name));
		}

		instance = this as T;
	}

	/// <summary>
	/// Clears the registration only when it is this object, so a newer instance stays registered
	/// when an older one is destroyed after it.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (ReferenceEquals(instance, this))
		{
			instance = null;
		}
	}
}
