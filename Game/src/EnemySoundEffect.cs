/*
 * Enemy sounds with Step overridden empty, so no step sound plays.
 */
using UnityEngine;

public class EnemySoundEffect : GamePersonSoundEffect {
	#region implemented abstract members of StateSoundEffect

	protected override void Step () {
	}
	
	#endregion
}
