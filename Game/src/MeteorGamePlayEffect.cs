/*
 * Plays a single meteor: it tweens the meteor particle from its original local position to the
 * local origin over duration with NGUI's TweenPosition. When the tween finishes, the meteor is
 * stopped and hidden and the burn particle plays.
 */
using UnityEngine;

public class MeteorGamePlayEffect : CachedMonoBehaviour
{
	[SerializeField]
	private ParticleSystem meteorParticle;

	[SerializeField]
	private ParticleSystem burnParticle;

	[SerializeField]
	private float duration = 1f;

	private Vector3? startPos;

	private TweenPosition meteorTweener;

	public float Duration
	{
		get
		{
			return duration;
		}
	}

	private void Start()
	{
		// Captured once, so later activations restart from the original spot. ActivateMeteor needs
		// Start to have run, or startPos.Value throws.
		if (!startPos.HasValue)
		{
			startPos = meteorParticle.gameObject.transform.localPosition;
		}
	}

	public void ActivateMeteor()
	{
		meteorParticle.gameObject.transform.localPosition = startPos.Value;
		meteorParticle.gameObject.SetActive(true);
		meteorTweener = TweenPosition.Begin(meteorParticle.gameObject, duration, Vector3.zero);
		// Clearing before adding leaves exactly one BurnMeteor callback per activation.
		meteorTweener.onFinished.Clear();
		meteorTweener.onFinished.Add(new EventDelegate(BurnMeteor));
		meteorParticle.gameObject.SetActive(true);
		meteorParticle.Play();
	}

	private void BurnMeteor()
	{
		meteorParticle.Stop();
		meteorParticle.gameObject.SetActive(false);
		// Clears the callback so a finished tween cannot trigger the burn again.
		meteorTweener.onFinished.Clear();
		burnParticle.Play();
	}

	private void OnDestroy()
	{
		burnParticle.Stop();
	}
}
