/*
 * Counts lifeTime down each frame from Start and passes the object to ObjectPoolController.Destroy
 * once it reaches zero.
 */
using UnityEngine;

/*! \brief Самоубийство.
 * 
 * Задание времени жизни объекта.
 */

public class Suicide : CachedMonoBehaviour 
{
	[SerializeField]
	private float lifeTime = 0f;
	
	private float currentTime = 0f;
	
	void Start () 
	{
		currentTime = lifeTime;
	}
	
	void Update () 
	{
		currentTime -= Time.deltaTime;
		
		if (currentTime <= 0f)
		{
			ObjectPoolController.Destroy(gameObject);
		}
	}
}
