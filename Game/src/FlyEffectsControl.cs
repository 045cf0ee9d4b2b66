/*
 * Keeps effect templates keyed by id and hands out fresh clones of them through static methods,
 * which return null or an empty array until the component has awoken. Each clone takes the
 * template's parent, local position and local scale.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Контроль полетных эффектов.
/// </summary>
public class FlyEffectsControl : MonoBehaviour
{
    [Serializable]
    public class FlyEffectContainer
    {
        [SerializeField]
        private string flyEffectId;

        [SerializeField]
        private TweensPlayer template;

        public string FlyEffectId
        {
            get
            {
                return flyEffectId;
            }
        }

        public TweensPlayer CloneFlyEffect
        {
            get
            {
                // Every read of this property instantiates a new object, so reading it twice makes
                // two clones.
                TweensPlayer clone = ((GameObject)Instantiate(template.gameObject, template.transform.position, Quaternion.identity)).GetComponent<TweensPlayer>();
                clone.Parent = template.Parent;
                clone.LocalPosition = template.LocalPosition;
                clone.LocalScale = template.LocalScale;
                return clone;
            }
        }
    }

    private static FlyEffectsControl instance;

    [SerializeField]
    private FlyEffectContainer[] effects;

    private void Awake()
    {
        instance = this;
    }

    private TweensPlayer GetCloneFlyEffectById(string flyEffectId)
    {
        foreach (FlyEffectContainer effect in effects)
        {
            // Returns a clone from the first container whose id matches, or null when none
            // matches.
            if (effect.FlyEffectId.Equals(flyEffectId))
                return effect.CloneFlyEffect;
        }
        return null;
    }

    private TweensPlayer[] GetClonesFlyEffectByIds(string[] flyEffectIds, int needCount)
    {
        List<TweensPlayer> flyEffects = new List<TweensPlayer>();
        // Cycles through the ids until needCount clones exist: ids a and b with needCount 5 give
        // a, b, a, b, a when each id has one container. Several containers sharing an id each add
        // a clone.
        while (needCount > 0)
        {
            foreach (string flyEffectId in flyEffectIds)
            {
                foreach (FlyEffectContainer effect in effects)
                {
                    if (effect.FlyEffectId.Equals(flyEffectId) && needCount > 0)
                    {
                        flyEffects.Add(effect.CloneFlyEffect);
                        needCount--;
                    }
                }
            }
            // If a full pass matched nothing, no later pass can match either, so the loop stops
            // with an empty result.
            if (flyEffects.Count == 0)
            {
                break;
            }
        }
        return flyEffects.ToArray();
    }

    public static TweensPlayer GetFlyEffectById(string flyEffectId)
    {
        return instance != null ? instance.GetCloneFlyEffectById(flyEffectId) : null;
    }

    public static TweensPlayer[] GetFlyEffectsByIds(string[] flyEffectIds)
    {
        return instance != null ? instance.GetClonesFlyEffectByIds(flyEffectIds, flyEffectIds.Length) : new TweensPlayer[0];
    }

    public static TweensPlayer[] GetFlyEffectsByIds(string[] flyEffectIds, int needCount)
    {
        return instance != null ? instance.GetClonesFlyEffectByIds(flyEffectIds, needCount) : new TweensPlayer[0];
    }
}
