/*
 * Lazily caches the sibling GamePersonAnimation; its Start and Update hooks are empty.
 */
using UnityEngine;

public class TestEvents : CachedMonoBehaviour
{

	private GamePersonAnimation animation;

	private GamePersonAnimation Animation
	{

		get{ return animation ?? (animation = GetComponent<GamePersonAnimation>()); }
	}

	private void Start()
	{
	
	}

	private void Update() 
	{
	
	}


}
