/*
 * Loads ability prefabs from Resources under "Abilities/" by key, caches each loaded prefab, and
 * instantiates copies as children of this singleton. GetAbilities returns the AllyAbilityBase
 * components of a fresh clone, sorted by ascending Priority. It relays each ability's animation
 * and level events through the static events and adds the owning Ally. GetTemplatesAbilities keeps
 * a single clone that each call replaces, and it relays no events. Every clone is tracked so that
 * ForceDestroyAll can destroy them when LevelLoader raises OnNeedPrepareToRelease.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllyAbilitiesManager : SingletonMonoBehaviour<AllyAbilitiesManager>
{
    public static event Action<AllyAbilityBase, Ally> OnAbilityAnimationStarted;
    public static event Action<AllyAbilityBase, Ally> OnAbilityLevelChanged;

    /// <summary>
    /// The one clone owned by GetTemplatesAbilities; each call to that method destroys it and
    /// creates a new one.
    /// </summary>
    private GameObject currentInstance;
    /// <summary>
    /// Prefab cache keyed by abilities key; each key is loaded from Resources once and shared by
    /// both Get methods.
    /// </summary>
    private Dictionary<string, GameObject> abilitiesTemplates = new Dictionary<string, GameObject>();
    /// <summary>
    /// Every live clone from either Get method, so all of them can be destroyed together on level
    /// release.
    /// </summary>
    private List<GameObject> abilityInstances = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
        LevelLoader.OnNeedPrepareToRelease += ForceDestroyAll;
    }

    public AllyAbilityBase[] GetAbilities(string abilitiesKey)
    {
        if (!abilitiesTemplates.ContainsKey(abilitiesKey))
        {
            abilitiesTemplates.Add(abilitiesKey, (GameObject)Resources.Load("Abilities/" + abilitiesKey));
        }
        var prefab = abilitiesTemplates[abilitiesKey];
        GameObject clone = Instantiate(prefab) as GameObject;
        clone.name = prefab.name + "_instance";
        clone.transform.parent = transform;
        clone.transform.ResetLocal();
        abilityInstances.Add(clone);
        var result = clone.GetComponentsInChildren<AllyAbilityBase>();
        // Sorted ascending by Priority, so the ability with the lowest priority value comes first
        // in the returned array.
        Array.Sort(result, new ComparerAbilities());
        foreach (var item in result)
        {
            // Each ability's own event is re-raised on the matching static event with the
            // ability's Owner attached.
            item.OnAbilityAnimationStarted += AbilityAnimationStarted;
            item.OnAbilityLevelChanged += AbilityLevelChanged;
        }
        return result;
    }

    private void AbilityAnimationStarted(AllyAbilityBase ability)
    {
        if (OnAbilityAnimationStarted != null)
        {
            OnAbilityAnimationStarted(ability, ability.Owner);
        }
    }

    private void AbilityLevelChanged(AllyAbilityBase ability)
    {
        if (OnAbilityLevelChanged != null)
        {
            OnAbilityLevelChanged(ability, ability.Owner);
        }
    }

    public AllyAbilityBase[] GetTemplatesAbilities(string abilitiesKey)
    {
        if (!abilitiesTemplates.ContainsKey(abilitiesKey))
        {
            abilitiesTemplates.Add(abilitiesKey, (GameObject)Resources.Load("Abilities/" + abilitiesKey));
        }
        var prefab = abilitiesTemplates[abilitiesKey];
        if (currentInstance != null)
        {
            abilityInstances.Remove(currentInstance);
            Destroy(currentInstance);
        }
        currentInstance = Instantiate(prefab) as GameObject;
        currentInstance.name = prefab.name + "_instance";
        currentInstance.transform.parent = transform;
        currentInstance.transform.ResetLocal();
        abilityInstances.Add(currentInstance);
        var result = currentInstance.GetComponentsInChildren<AllyAbilityBase>();
        Array.Sort(result, new ComparerAbilities());
        return result;
    }

    private void ForceDestroyAll()
    {
        // Unsubscribes itself, so release notifications after the first no longer reach this
        // instance.
        LevelLoader.OnNeedPrepareToRelease -= ForceDestroyAll;
        foreach (var asset in abilityInstances)
        {
            Destroy(asset);
        }
        abilityInstances.Clear();
    }

    protected override void OnDestroy()
    {
        abilitiesTemplates.Clear();
        LevelLoader.OnNeedPrepareToRelease -= ForceDestroyAll;
        // Static events outlive the instance, so listeners are dropped here along with it.
        OnAbilityAnimationStarted = null;
        OnAbilityLevelChanged = null;
        base.OnDestroy();
    }

    private class ComparerAbilities : IComparer
    {
        public int Compare(object x, object y)
        {
            // Subtraction gives ascending order: priorities 3 and 1 yield 2, so the ability with
            // priority 1 sorts first.
            return ((AllyAbilityBase)x).Priority - ((AllyAbilityBase)y).Priority;
        }
    }
}
