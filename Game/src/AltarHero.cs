/*
 * Represents the player's base as a GamePerson that outside callers never see as dead. Its
 * parameters come from a serialized template, and each health change drives a fire effect and a
 * static event. Damage passes through the base class and raises a hit event. The first real death
 * swaps the building material, rotates the camera, switches to defeat music and shows the end
 * panel three seconds later. The static events outlive the instance, so DisposeStatic clears them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AltarHero : GamePerson
{
	[SerializeField]
	private CharacterClass altarParametersTemplate;
	[SerializeField]
	private long personId;
	[SerializeField]
	private Transform[] bones;
	[SerializeField]
	private PercentLimitsParticleSystemControl destroyedFire;

	[SerializeField]
	private Renderer buildRenderer;
	[SerializeField]
	private Material destroyedBuildMaterial;
	

	public static event Action<AltarHero> OnAltarDestroyed;
	public static event Action<AltarHero, float> OnAltarHitted;
	public static event Action<AltarHero, int, int> OnAltarHealthChanged;

	protected override void Start()
	{
		// Set ahead of base.Start, so the base setup runs with the altar template already
		// assigned.
		BaseParameters = altarParametersTemplate;
		base.Start();
		Health = MaxHealth;
		SingletonMonoBehaviour<GamePersonInfoPanelControl>.Instance.AssignInfoBar(this);
	}
	
	public void Restore()
	{
		Spawn();
	}


	public override int Health
	{
		get
		{
			return base.Health;
		}
		protected set
		{
			base.Health = value;
			// Float division gives the remaining fraction, e.g. 250 of 1000 gives 0.25; integer
			// division would give 0.
			destroyedFire.PercentValue = (float)Health / (float)MaxHealth;
			if (OnAltarHealthChanged != null)
			{
				OnAltarHealthChanged(this, Health, MaxHealth);
			}
		}
	}

	protected override void Spawn()
	{
		SingletonMonoBehaviour<GamePersonInfoPanelControl>.Instance.AssignInfoBar(this);
		base.Spawn();
	}

	public override float TakeDamage(DamageInfo damageInfo)
	{
		// Checks the base flag, because this class's own IsDeath always returns false.
		if (base.IsDeath)
		{
			damageInfo.Failed();
			return 0f;
		}

		float health = base.TakeDamage(damageInfo);
		// The hit event fires only when the base returns a positive value.
		if (health > 0f && OnAltarHitted != null)
		{
			OnAltarHitted(this, health);
		}
		return health;
	}

	protected override void Death()
	{
		// The guard keeps the destruction effects from replaying on later calls.
		if (!base.IsDeath)
		{
			buildRenderer.material = destroyedBuildMaterial;
			base.Death();
			SingletonMonoBehaviour<CameraManager>.Instance.Init(this, 0.05f);
			SingletonMonoBehaviour<CameraManager>.Instance.RunRotation();

			// The end panel appears three seconds after destruction.
			StartCoroutine(WaitAndShowGameOverPopup(3f));

            AudioManager.StopMusic();
            AudioManager.StopCategory(SoundCategories.Ambient, 1f);
            AudioManager.PlayMusic(Musics.Defeat);

			if (OnAltarDestroyed != null)
			{
				OnAltarDestroyed(this);
			}
		}
	}

	public override bool IsDeath
	{
		get
		{
			return false;
		}
	}


	private IEnumerator WaitAndShowGameOverPopup(float delay)
	{
		yield return new WaitForSeconds(delay);

		SingletonMonoBehaviour<UIGameManager>.Instance.ShowEndGamePanel();
	}


	public static void DisposeStatic()
	{
		OnAltarDestroyed = null;
		OnAltarHitted = null;
		OnAltarHealthChanged = null;
	}

	protected override void ShowInfo(string text, Hashtable properties)
	{
	}

	public override PersonType PersonType
	{
		get
		{
			return PersonType.Altar;
		}
	}

	public override GamePerson GetMovementTarget(List<GamePerson> targets)
	{
		return null;
	}

	public override void DestroySelf()
	{
	}

	/// <summary>
	/// Smallest squared distance from the point to the altar's position or to any bone, e.g. 25 to
	/// the centre and 9 to a bone gives 9. Squares avoid a root and keep the same order. With no
	/// bones, only the position counts.
	/// </summary>
	public virtual float SqrDistanceTo(Vector3 targetPosition)
	{
		float distance = (targetPosition - Position).sqrMagnitude;
		foreach (Transform bone in bones)
		{
			float currentBoneDistance = (targetPosition - bone.position).sqrMagnitude;
			if (currentBoneDistance < distance)
			{
				distance = currentBoneDistance;
			}
		}

		return distance;
	}
}
