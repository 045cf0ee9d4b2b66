/*
 * Sizes the attached BoxCollider to the screen's pixel size at start; its depth becomes zero.
 */
using UnityEngine;

public class SetFullBoxColliderScreenSize : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
    {
        GetComponent<BoxCollider>().size = new Vector2(Screen.width, Screen.height);
	}
}
