/*
 * Declares only configuration: two string constants, two inspector-set booleans and a static
 * boolean shared by every instance.
 */
using UnityEngine;

public class FourGameManager : MonoBehaviour {

	private const string UNITY_CALLBACK_OBJECT_NAME = "4GameManager";
	private const string APP_ID = "<APP_ID>";
    
    [SerializeField]
	private bool useSubscribeOrderDelivery = false;
	[SerializeField]
	private bool loginAtStart = false;
	private static bool loginBefor = false;

}
