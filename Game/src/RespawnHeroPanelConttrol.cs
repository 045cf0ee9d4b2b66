using UnityEngine;

public class RespawnHeroPanelConttrol : MonoBehaviour
{
	private Transform						cachedTransform = null;

	/// <summary>
	/// The transform is cached on first access, so later reads skip the component lookup.
	/// </summary>
	private Transform CachedTransform
	{
		get
		{
			return cachedTransform ?? (cachedTransform = transform);
		}
	}

	#region MONO
	// MonoBehaviour life cycle

	void OnEnable()
	{

	}

	void OnDisable()
	{

	}

	void Awake()
	{
		
	}

	// Use this for initialization
	void Start()
	{
		
	}
	
	void FixedUpdate()
	{
		
	}

	// Update is called per one game loop
	void Update()
	{
		
	}

	void LateUpdate()
	{
		
	}

	void OnGUI()
	{
		
	}

	void OnDestroy()
	{
		
	}

	void OnApplicationPause(bool pauseState)
	{

	}

	void OnApplicationQuit()
	{

	}
	#endregion
}
