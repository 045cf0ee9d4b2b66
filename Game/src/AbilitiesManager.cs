/*
 * Singleton that turns a resource key into a fresh set of ability components. It loads a prefab
 * from Resources under Abilities/ or AllyAbilities/ and caches the loaded template per key. It
 * then instantiates the template under its own transform and returns the components found in the
 * copy, sorted by Priority. For regular abilities it also subscribes to each instance's events and
 * re-raises them as static events that add the owning Hero. Every copy it creates is tracked so
 * all of them can be destroyed when LevelLoader signals a release. OnDestroy drops the cached
 * templates and all static subscribers.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class AbilitiesManager : SingletonMonoBehaviour<AbilitiesManager>
{
	public static event Action<AbilityBase, Hero> OnAbilityActivated;
	public static event Action<AbilityBase, Hero> OnAbilityDeactivated;

	public static event Action<AbilityBase, Hero> OnAbilityAnimationStarted;

	public static event Action<AbilityBase, Hero> OnAbilitySelected;
	public static event Action<AbilityBase, Hero> OnAbilityDeselected;

	public static event Action<AbilityBase, Hero> OnAbilityLevelChanged;


	/// <summary>
	/// Holds the single copy made by GetTemplatesAbilities; each call destroys the previous one.
	/// </summary>
	GameObject currentInstance;

	/// <summary>
	/// Loaded prefabs per key; each key is loaded from Resources once and reused on later calls.
	/// </summary>
	Dictionary<string, GameObject> abilitiesTemplates = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> allyAbilitiesTemplates = new Dictionary<string, GameObject>();

	/// <summary>
	/// Every copy created so far, destroyed together in ForceDestroyAll.
	/// </summary>
	List<GameObject> abilityInstances = new List<GameObject>();
	List<GameObject> allyAbilityInstances = new List<GameObject>();

	protected override void Awake()
	{
		base.Awake();
		// ForceDestroyAll unsubscribes itself, so it runs at most once per subscription made here.
		LevelLoader.OnNeedPrepareToRelease += ForceDestroyAll;
	}

	public AbilityBase[] GetAbilities(string abilitiesKey)
	{
		if (!abilitiesTemplates.ContainsKey(abilitiesKey))
		{
			abilitiesTemplates.Add(abilitiesKey, Resources.Load<GameObject>("Abilities/" + abilitiesKey));
		}

		var template = abilitiesTemplates[abilitiesKey];
		var instance = Instantiate(template) as GameObject;
		instance.name = template.name + "_instance";

		instance.transform.parent = transform;
		instance.transform.ResetLocal();

		abilityInstances.Add(instance);

		// Searches the whole instantiated hierarchy, root included. Array.Sort is not stable, so
		// abilities with equal Priority may come back in either order.
		var result = instance.GetComponentsInChildren<AbilityBase>();
		Array.Sort(result, new ComparerAbilities());

		foreach (var ability in result)
		{
			// Each per-ability event becomes a static event carrying ability.Owner, so listeners
			// need not subscribe to every instance.
			ability.OnAbilityActivated += AbilityActivated;
			ability.OnAbilityDeactivated += AbilityDeactivated;
			ability.OnAbilityAnimationStarted += AbilityAnimationStarted;
			ability.OnAbilitySelected += AbilitySelected;
			ability.OnAbilityDeselected += AbilityDeselected;
			ability.OnAbilityLevelChanged += AbilityLevelChanged;
		}

		return result;
	}

	public AllyAbilityBase[] GetAllyAbilities(string abilitiesKey)
	{
		if (!allyAbilitiesTemplates.ContainsKey(abilitiesKey))
		{
			allyAbilitiesTemplates.Add(abilitiesKey, Resources.Load<GameObject>("AllyAbilities/" + abilitiesKey));
		}

		var template = allyAbilitiesTemplates[abilitiesKey];
		var instance = Instantiate(template) as GameObject;
		instance.name = template.name + "_instance";

		instance.transform.parent = transform;
		instance.transform.ResetLocal();

		allyAbilityInstances.Add(instance);

		// Ally abilities are sorted the same way but get no event wiring.
		var result = instance.GetComponentsInChildren<AllyAbilityBase>();
		Array.Sort(result, new ComparerAllyAbilities());
		return result;
	}


	void AbilityActivated(AbilityBase ability)
	{
		if (OnAbilityActivated != null)
			OnAbilityActivated(ability, ability.Owner);
	}

	void AbilityDeactivated(AbilityBase ability)
	{
		if (OnAbilityDeactivated != null)
			OnAbilityDeactivated(ability, ability.Owner);
	}

	void AbilityAnimationStarted(AbilityBase ability)
	{
		if (OnAbilityAnimationStarted != null)
			OnAbilityAnimationStarted(ability, ability.Owner);
	}

	void AbilitySelected(AbilityBase ability)
	{
		if (OnAbilitySelected != null)
			OnAbilitySelected(ability, ability.Owner);
	}

	void AbilityDeselected(AbilityBase ability)
	{
		if (OnAbilityDeselected != null)
			OnAbilityDeselected(ability, ability.Owner);
	}


	void AbilityLevelChanged(AbilityBase ability)
	{
		if (OnAbilityLevelChanged != null)
			OnAbilityLevelChanged(ability, ability.Owner);
	}


	/// <summary>
	/// Like GetAbilities but keeps at most one live copy and wires no events. Components returned
	/// by one call are destroyed by the next.
	/// </summary>
	public AbilityBase[] GetTemplatesAbilities(string abilitiesKey)
	{
		if (!abilitiesTemplates.ContainsKey(abilitiesKey))
		{
			abilitiesTemplates.Add(abilitiesKey, Resources.Load<GameObject>("Abilities/" + abilitiesKey));
		}

		var template = abilitiesTemplates[abilitiesKey];

		if (currentInstance != null)
		{
			abilityInstances.Remove(currentInstance);
			Destroy(currentInstance);
		}

		currentInstance = Instantiate(template) as GameObject;
		currentInstance.name = template.name + "_instance";

		currentInstance.transform.parent = transform;
		currentInstance.transform.ResetLocal();

		abilityInstances.Add(currentInstance);

		var result = currentInstance.GetComponentsInChildren<AbilityBase>();
		Array.Sort(result, new ComparerAbilities());	
		return result;
	}

	void ForceDestroyAll()
	{
		LevelLoader.OnNeedPrepareToRelease -= ForceDestroyAll;

		foreach (var instance in abilityInstances)
		{
			Destroy(instance);
		}

		abilityInstances.Clear();

		foreach (var instance in allyAbilityInstances)
		{
			Destroy(instance);
		}
		
		allyAbilityInstances.Clear();
	}
	
	protected override void OnDestroy()
	{
		abilitiesTemplates.Clear();
		allyAbilitiesTemplates.Clear();

		LevelLoader.OnNeedPrepareToRelease -= ForceDestroyAll;

		// Static events outlive this instance. They are cleared here so earlier subscribers are
		// not carried over to a later instance.
		OnAbilityActivated = null;
		OnAbilityDeactivated = null;
		OnAbilityAnimationStarted = null;
		
		OnAbilitySelected = null;
		OnAbilityDeselected = null;
		
		OnAbilityLevelChanged = null;

		base.OnDestroy();
	}

	class ComparerAbilities : IComparer
	{
		public int Compare(object x, object y)
		{
			// Ascending by Priority: lower values come first, e.g. 1 sorts before 5 since 1 - 5 is
			// negative.
			return (x as AbilityBase).Priority - (y as AbilityBase).Priority;
		}
	}

	class ComparerAllyAbilities : IComparer
	{
		public int Compare(object x, object y)
		{
			return (x as AllyAbilityBase).Priority - (y as AllyAbilityBase).Priority;
		}
	}
}
