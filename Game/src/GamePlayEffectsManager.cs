/*
 * Spawns gameplay visual effects from serialized prefabs chosen by GamePlayEffectType, through
 * ObjectPoolController. Each spawned effect is placed, optionally given a lifetime and owner, and
 * subscribed to its start and destroy events before it plays. activeEffects follows those events,
 * and effectInstances records every distinct object spawned so OnDestroy can destroy them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayEffectsManager : SingletonMonoBehaviour<GamePlayEffectsManager>
{
	[SerializeField]
	private GamePlayEffect effectLevelUp;

	[SerializeField]
	private GamePlayEffect effectMoney;

	[SerializeField]
	private GamePlayEffect effecTap;

	[SerializeField]
	private GamePlayEffect effectHPpotion;

	[SerializeField]
	private GamePlayEffect effectBurningEnemy;

	[SerializeField]
	private GamePlayEffect effectRevivalHero;

	[SerializeField]
	private GamePlayEffect effectMPIgnoringMobs;

	[SerializeField]
	private GamePlayEffect effectMPIgnoringHero;

	[SerializeField]
	private GamePlayEffect effectMPCreationMobs;

	[SerializeField]
	private GamePlayEffect effectMPCreationHero;

	[SerializeField]
	private GamePlayEffect effectMPRageMobs;

	[SerializeField]
	private GamePlayEffect effectMPRageHero;

	[SerializeField]
	private GamePlayEffect effectStun;

	private List<GamePlayEffect> activeEffects = new List<GamePlayEffect>();

	private List<GameObject> effectInstances = new List<GameObject>();

	/// <summary>
	/// A type with no case returns null. Each listed type maps to one serialized prefab, whose
	/// reference must be assigned or the .gameObject access fails.
	/// </summary>
	public GamePlayEffect PlayEffect(Vector3 pos, GamePlayEffectType type, Transform parent = null, float lifeTime = 0f, GamePerson owner = null)
	{
		switch (type)
		{
		case GamePlayEffectType.Money:
			return CreateEffect(pos, effectMoney.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.LevelUP:
			return CreateEffect(pos, effectLevelUp.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.Tap:
			return CreateEffect(pos, effecTap.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.HpPotion:
			return CreateEffect(pos, effectHPpotion.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.BurningEnemy:
			return CreateEffect(pos, effectBurningEnemy.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.RevivalHero:
			return CreateEffect(pos, effectRevivalHero.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.IgnotingHero:
			return CreateEffect(pos, effectMPIgnoringHero.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.IgnoringMobs:
			return CreateEffect(pos, effectMPIgnoringMobs.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.CreationHero:
			return CreateEffect(pos, effectMPCreationHero.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.CreationMobs:
			return CreateEffect(pos, effectMPCreationMobs.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.RageHero:
			return CreateEffect(pos, effectMPRageHero.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.RageMobs:
			return CreateEffect(pos, effectMPRageMobs.gameObject, parent, lifeTime, owner);
		case GamePlayEffectType.Stun:
			return CreateEffect(pos, effectStun.gameObject, parent, lifeTime, owner);
		default:
			return null;
		}
	}

	public void StopEffect(GamePlayEffect effect)
	{
		if (effect != null)
		{
			effect.StopAndDestroy();
		}
	}

	private GamePlayEffect CreateEffect(Vector3 pos, GameObject effectObj, Transform parent, float lifeTime, GamePerson owner)
	{
		GamePlayEffect component = ObjectPoolController.Instantiate(effectObj, pos, Quaternion.identity).GetComponent<GamePlayEffect>();
		// Pooled objects come back on later spawns, so Contains keeps each GameObject recorded
		// once.
		if (!effectInstances.Contains(component.gameObject))
		{
			effectInstances.Add(component.gameObject);
		}
		// Init runs only for a positive lifetime, so with 0 the owner is not passed on either.
		if (lifeTime > 0f)
		{
			component.Init(lifeTime, owner);
		}
		// Without a parent, the effect hangs under this manager at pos. With a parent, pos is used
		// as the local position and the local scale is reset to one.
		if (parent == null)
		{
			component.Parent = base.transform;
		}
		else
		{
			component.Parent = parent;
			component.LocalScale = Vector3.one;
			component.LocalPosition = pos;
		}
		// Handlers are removed and added again on every spawn, so a reused pooled effect
		// does not fire them twice.
		component.StartEffectEvent -= StartEffect;
		component.DestroyEffectEvent -= EndEffect;
		component.DestroyEffectEvent -= DestroyEffect;
		component.StartEffectEvent += StartEffect;
		component.DestroyEffectEvent += EndEffect;
		component.DestroyEffectEvent += DestroyEffect;
		component.Play();
		return component;
	}

	private void StartEffect(GamePlayEffect effect)
	{
		// Added each time an effect reports it started, and removed again in DestroyEffect.
		activeEffects.Add(effect);
	}

	private void EndEffect(GamePlayEffect effect)
	{
	}

	private void DestroyEffect(GamePlayEffect effect)
	{
		// Detaches all three handlers so a pooled instance carries none of them until CreateEffect
		// attaches them again.
		effect.StartEffectEvent -= StartEffect;
		effect.DestroyEffectEvent -= EndEffect;
		effect.DestroyEffectEvent -= DestroyEffect;
		activeEffects.Remove(effect);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Destroys every instance ever spawned through this manager, including ones the pool is
		// holding inactive.
		foreach (GameObject effectInstance in effectInstances)
		{
			UnityEngine.Object.Destroy(effectInstance);
		}
		effectInstances.Clear();
		activeEffects.Clear();
	}
}
