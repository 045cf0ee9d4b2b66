/*
 * Start and Update have empty bodies, so this component does no work.
 */
using UnityEngine;

public class UIMultiplayerManager : CachedMonoBehaviour
{
	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}
}
