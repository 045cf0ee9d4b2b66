/*
 * Singleton that owns boost templates and hands out per-owner boost instances. Templates are the
 * BoostBase components on this object's direct children, indexed by Id the first time the
 * dictionary is read while empty. GetBoost clones a template under this object and tracks the
 * clone until its destroy event removes it. The ids chosen for a game are kept as one
 * pipe-separated string in PlayersManager, and Start prunes ids the player owns none of.
 */
using UnityEngine;
using System.Collections.Generic;


public class BoostsManager: SingletonMonoBehaviour<BoostsManager>
{
  private readonly Dictionary<string, BoostBase> boostTemplates = new Dictionary<string, BoostBase>();
  private readonly List<BoostBase> boostInstances = new List<BoostBase>();

  private Dictionary<string, BoostBase> BoostTemplates
  {
    get
    {
      // Lazy fill: with no BoostBase children it rescans on every access, and a second child with
      // an already used Id makes Dictionary.Add throw.
      if (boostTemplates.Count == 0)
      {
        foreach (Transform template in transform)
        {
          BoostBase holder = template.GetComponent<BoostBase>();

          if (holder != null)
          {
            boostTemplates.Add(holder.Id, holder);
          }
        }
      }

      return boostTemplates;
    }
  }

  private void BoostInstanceDestroed(BoostBase boostInstance)
  {
    boostInstances.Remove(boostInstance);
  }

  public BoostBase GetBoost(string id, Hero owner)
  {
    if (BoostTemplates.ContainsKey(id))
    {
      BoostBase boost = (Instantiate(BoostTemplates[id].gameObject) as GameObject).GetComponent<BoostBase>();

      boost.gameObject.name = BoostTemplates[id].gameObject.name + "_instance";
      boost.transform.parent = transform;
      boost.transform.ResetLocal();
      // Lets the clone drop itself from boostInstances when it raises OnDestroyInstance.
      boost.OnDestroyInstance += BoostInstanceDestroed;
      boost.SetOwner(owner);
      boostInstances.Add(boost);

      return boost;
    }

    // An unknown id yields null rather than an exception.
    return null;
  }

  public BoostBase[] Boosts
  {
    get
    {
      return new List<BoostBase>(BoostTemplates.Values).ToArray();        
    }
  }

  public BoostBase GetBoostById(string id)
  {
    return BoostTemplates.ContainsKey(id) ? BoostTemplates[id] : null;
  }

  public string GetBoostIconName(string id)
  {
    return BoostTemplates.ContainsKey(id) ? BoostTemplates[id].IconName : null;
  }

  #region Life cycle

  public static List<string> BoostsForGame
  {
    get
    {
      string tmp = PlayersManager.Instance.BoostsForGame;

      return tmp.IsNullOrEmpty() ? new List<string>() : new List<string>(tmp.Split('|'));
    }
    set
    {
      string tmp = string.Empty;

      // Example: ["a", "b"] builds "a|b|" and trims to "a|b"; a null or empty list stores an empty
      // string, which the getter reads back as an empty list.
      if (value != null && value.Count > 0)
      {
        for (int i = 0; i < value.Count; i++)
        {
          tmp += value[i] + '|';
        }
      }

      PlayersManager.Instance.BoostsForGame = tmp.TrimEnd('|');
    }
  }

  private void Start()
  {
    List<string> availableBoostsForGame = BoostsForGame;

    // Walks backwards so RemoveAt does not shift entries that are still to be checked.
    for (int i = availableBoostsForGame.Count - 1; i >= 0; i--)
    {
      if (PlayersManager.Instance.HowManyBoostsIHave(availableBoostsForGame[i]) <= 0)
      {
        availableBoostsForGame.RemoveAt(i);
      }
    }
    BoostsForGame = availableBoostsForGame;
  }

  #endregion // Life cycle
}
