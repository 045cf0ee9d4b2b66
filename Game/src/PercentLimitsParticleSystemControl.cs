/*
 * Switches particle systems on and off by comparing a percent value against thresholds. Setting
 * PercentValue runs every PlayCondition. Each condition plays its targets, with children, when the
 * value meets its comparison, and stops them otherwise. StopAll stops every target at once.
 */
using UnityEngine;

public class PercentLimitsParticleSystemControl : MonoBehaviour
{
	[SerializeField]
	private PlayCondition[] conditions;
	
	public float PercentValue
	{
		set
		{
			foreach (PlayCondition condition in this.conditions)
			{
				condition.Update(value);
			}
		}
	}
	
	public void StopAll()
	{
		foreach (PlayCondition condition in this.conditions)
		{
			condition.Stop();
		}
	}

	[System.Serializable]
	public class PlayCondition
	{
		[SerializeField]
		private float percentValue;
		
		[SerializeField]
		private PlayConditionEnum playIf;
		
		[SerializeField]
		private ParticleSystem[] targets;
		
		public void Play()
		{
			foreach (ParticleSystem target in this.targets)
			{
				target.Play(true);
			}
		}
		
		public void Stop()
		{
			foreach (ParticleSystem target in this.targets)
			{
				target.Stop();
			}
		}
		
		public void Update(float percent)
		{
			// Uses exact float equality: a threshold of 50 with Equal plays only when exactly 50
			// is passed in.
			if (this.percentValue.Equals(percent))
			{
				if (this.playIf.Equals(PlayConditionEnum.Equal) || 
				    this.playIf.Equals(PlayConditionEnum.LessOrEqual) || 
				    this.playIf.Equals(PlayConditionEnum.MoreOrEqual))
				{
					this.Play();
					return;
				}
			}
				
			if (percent > this.percentValue)
			{
				if (this.playIf.Equals(PlayConditionEnum.More) ||
				    this.playIf.Equals(PlayConditionEnum.MoreOrEqual))
				{
					this.Play();
					return;
				}
			}
				
			if (percent < this.percentValue)
			{
				if (this.playIf.Equals(PlayConditionEnum.Less) ||
				    this.playIf.Equals(PlayConditionEnum.LessOrEqual))
				{
					this.Play();
					return;
				}
			}
			
			// Reached when no rule matched, for example a threshold of 50 with More and a value of
			// 40.
			this.Stop();
		}
	}
	
	public enum PlayConditionEnum
	{
		Less,
		Equal,
		More,
		LessOrEqual,
		MoreOrEqual
	}
}
