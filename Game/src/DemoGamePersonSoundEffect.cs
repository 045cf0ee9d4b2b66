/*
 * Plays positional sounds for a character. In Start it subscribes to the sibling DemoAnimation's
 * step, attack, idle and death sound events, then passes the configured clip names and this
 * object's Position to AudioManager. Step and idle sounds are filtered by the animation's speed
 * and state; attack and death always play.
 */
using UnityEngine;

public class DemoGamePersonSoundEffect : CachedMonoBehaviour
{
	#region public fields

	public string stepName;
	public string attackName;
	public string idleName;
	public string deathName;
	#endregion

	#region private fields

	protected DemoAnimation gamePersonAnimation;
	protected GamePerson owner;
	#endregion

	#region Properties

	protected DemoAnimation GamePersonAnimation
	{
		get
		{
			return gamePersonAnimation ?? (gamePersonAnimation = GetComponent<DemoAnimation>());
		}
	}

	protected GamePerson Owner
	{
		get
		{
			return owner ?? (owner = GetComponent<GamePerson>());
		}
	}
	#endregion

	#region Mono behaviour

	protected virtual void Start()
	{
		GamePersonAnimation.OnStepSound += Step;
		GamePersonAnimation.OnAttackSound += Attack;
		GamePersonAnimation.OnIdleSound += Idle;
		GamePersonAnimation.OnDeadSound += Death;
	}
	#endregion

	#region Sounds

	protected virtual void Step()
	{
		// A step event that arrives while speed is under 0.01 plays nothing, and an empty step
		// name skips the sound too.
		if(GamePersonAnimation.currentSpeed < 0.01f || string.IsNullOrEmpty(stepName))
		{
			return;
		}
		AudioManager.Play(stepName, Position);
	}

	protected virtual void Attack()
	{
		AudioManager.Play(attackName, Position);
	}

	protected virtual void Idle()
	{
		// Idle events outside the Idle state stay silent.
		if(GamePersonAnimation.CurrentState != State.Idle || string.IsNullOrEmpty(idleName))
		{
			return;
		}
		AudioManager.Play(idleName, Position);
	}

	protected virtual void Death()
	{
		AudioManager.Play(deathName, Position);
	}

	#endregion
}
