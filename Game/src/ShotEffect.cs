/*
 * Flies a projectile effect toward a target transform each frame, following the target as it
 * moves. On arrival it stops the fly particle and plays the burn particle. After the burn's
 * duration plus 0.1 seconds it raises OnEndEffect with its GameObject, so a listener can dispose
 * of it. The particle fields may be null and are then skipped.
 */
using System.Collections;
using UnityEngine;

public class ShotEffect : CachedMonoBehaviour
{
	[SerializeField]
	private ParticleSystem startParticle;

	[SerializeField]
	private ParticleSystem flyParticle;

	[SerializeField]
	private ParticleSystem burnParticle;

	private Transform target;

	private Vector3 EndPos;

	private bool isActive;

	public event System.Action<GameObject> OnEndEffect;

	/// <summary>
	/// The target must stay valid while the effect is active, because Update reads target.position
	/// every frame.
	/// </summary>
	public void Activate(Transform target)
	{
		this.target = target;
		isActive = true;
		if (flyParticle != null)
		{
			flyParticle.Play();
		}
		if (startParticle != null)
		{
			startParticle.Play();
		}
	}

	private void Update()
	{
		if (isActive)
		{
			float distance = Vector3.Distance(Position, target.position);
			if (distance > 0.01f)
			{
				// Lerp by 50*dt/distance moves a fixed 50 units per second. At distance 10 and dt
				// 0.02, t is 0.1 and the step is 1 unit. A t above 1 lands on the target.
				Position = Vector3.Lerp(Position, target.position, 50f * Time.deltaTime / distance);
			}
			else
			{
				isActive = false;
				BurnMeteor();
			}
		}
	}

	private void BurnMeteor()
	{
		if (flyParticle != null)
		{
			flyParticle.Stop();
		}
		if (burnParticle != null)
		{
			burnParticle.Play();
		}
		// Started by name, so the string must match the EndEvent method name.
		StartCoroutine("EndEvent");
	}

	private IEnumerator EndEvent()
	{
		float lifeTime = 0.1f;
		if (burnParticle != null)
		{
			// Only the burn particle's configured duration counts; without a burn particle the
			// wait is 0.1 seconds.
			lifeTime += burnParticle.duration;
		}
		yield return new WaitForSeconds(lifeTime);
		if (this.OnEndEffect != null)
		{
			this.OnEndEffect(base.gameObject);
		}
	}
}
