using UnityEngine;

using ParticleSystem = UnityEngine.ParticleSystem;

/// <summary>
/// Скрипт управляет системой частиц при находжении объекта в зоне видимости
/// </summary>
public class ParticleSystemControl : MonoBehaviour
{
	[SerializeField]
	private AnimatePlayMode playMode;
	
	[SerializeField]
	private ParticleSystem target;

	[SerializeField]
	private bool includeChilds;
	
	/// <summary>
	/// When unassigned, uses the ParticleSystem on this object.
	/// </summary>
	private ParticleSystem Target
	{
		get
		{
			if (this.target == null)
			{
				this.target = (ParticleSystem)this.GetComponent(typeof(ParticleSystem));
			}

			return this.target;
		}
	}
	
	private Renderer targetRenderer;
	
	private Renderer TargetRenderer
	{
		get
		{
			if (this.targetRenderer == null)
			{
				this.targetRenderer = this.Target.renderer;
			}

			return this.targetRenderer;
		}
	}
	
	private void Update()
	{
		// Acts only in OnlyAtCamera mode and only while particles exist, so an empty system is
		// never started here. Pausing freezes particles off screen so they resume where they were.
		if (this.playMode == AnimatePlayMode.OnlyAtCamera && this.Target.particleCount > 0)
		{
			if (this.TargetRenderer.isVisible && !this.Target.isPlaying)
			{
				this.Target.Play(this.includeChilds);
			}

			if (!this.TargetRenderer.isVisible && this.Target.isPlaying)
			{
				this.Target.Pause(this.includeChilds);
			}
		}
	}
}
