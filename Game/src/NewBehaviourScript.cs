/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class NewBehaviourScript : CachedMonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
