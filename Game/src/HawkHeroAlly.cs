/*
 * A Hawk ally hero that plays its explosive bullet effect on the animator's first custom event and
 * its excellent shooter effect on the third, both timed by ActivateEffect.
 */
using UnityEngine;

public class HawkHeroAlly : Ally
{
	#region Variables
	[SerializeField]
	private ParticleSystem cripplingShotAura;
	[SerializeField]
	private ParticleSystem excellentShooterEffect;
	[SerializeField]
	private ParticleSystem explosiveBulletEffectt;
	#endregion

    /// <summary>
    /// Ten times the base Ally value of 2, so the hawk swings toward its target much faster.
    /// </summary>
    protected override float RotationSpeed
    {
        get { return 20f; }
    }

    #region MonoBehaviour functions
	protected override void Start()
	{
		base.Start();
		Animator.OnCustomOneCallEffect += ActivateExplosiveBulletEffectt;
		Animator.OnCustomThreeCallEffect += ActivateExcellentShooterEffect;
	}
    #endregion
	#region Getters and setters
	public override HeroType Type { get { return HeroType.Hawk; } }
	#endregion

	protected void AbilitiesChanged(AllyAbilityBase ability)
	{
		// The crippling shot aura starts once a priority 1 ability has a level above zero.
		if (ability.Priority == 1 && ability.Level > 0)
			cripplingShotAura.Play();
	}

    #region Private functions
    private void ActivateExcellentShooterEffect()
	{
		ActivateEffect(excellentShooterEffect);
	}

	private void ActivateExplosiveBulletEffectt()
	{
		ActivateEffect(explosiveBulletEffectt);
	}
    #endregion
}
