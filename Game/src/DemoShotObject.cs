/*
 * A shot object whose ActivateDamage does nothing, so it applies no damage itself.
 */
using UnityEngine;

public class DemoShotObject : ShotObject {

	#region implemented abstract members of ShotObject

	protected override void ActivateDamage () {

	}	

	#endregion
}
