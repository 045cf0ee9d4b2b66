/*
 * Keeps the opened state of the map's chests, which are configured in the inspector, in step with
 * the player's saved MapChests text. Init runs on Start and again on each player rewrite, create
 * or change event. It reads entries of the form id%flag joined by '|', sets the state of each
 * matching chest, and then saves the list back so the stored text covers every configured chest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapChestsManager : SingletonMonoBehaviour<MapChestsManager>
{
    [SerializeField]
    private List<Chest> chests = new List<Chest>();

    public Chest GetChest(string id)
    {
        return this.chests.Find((Chest item) => item.id.Equals(id));
    }

    public void SaveChestsData()
    {
        string chestsInfo = string.Empty;
        foreach (Chest item in chests)
        {
            chestsInfo += item.Serialize() + "|";
        }
        SingletonMonoBehaviour<PlayersManager>.Instance.MapChests = chestsInfo.TrimEnd(new char[] { '|' });
    }

    private void Start()
    {
        // Each handler is removed before it is added, so a repeated Start cannot subscribe Init
        // twice.
        PlayersManager.OnCurrentPlayerRewriteOnClient -= Init;
        PlayersManager.OnCurrentPlayerRewriteOnClient += Init;
        PlayersManager.OnCurrentPlayerRewriteOnServer -= Init;
        PlayersManager.OnCurrentPlayerRewriteOnServer += Init;
        PlayersManager.OnCurrentPlayerCreateOnServer -= Init;
        PlayersManager.OnCurrentPlayerCreateOnServer += Init;
        PlayersManager.OnCurrentPlayerChanged -= Init;
        PlayersManager.OnCurrentPlayerChanged += Init;
        Init();
    }

    private void Init()
    {
        string chestsInfo = SingletonMonoBehaviour<PlayersManager>.Instance.MapChests;
        if (string.IsNullOrEmpty(chestsInfo))
        {
            // With nothing saved yet, every chest starts closed; chests "a" and "b" give
            // "a%False|b%False".
            foreach (Chest item in chests)
            {
                chestsInfo += item.id + "%" + false + "|";
            }
            chestsInfo = chestsInfo.TrimEnd(new char[] { '|' });
        }
        string[] chestsInfoArray = chestsInfo.Split(new char[] { '|' });
        foreach (string info in chestsInfoArray)
        {
            string[] chestData = info.Split(new char[] { '%' });
            Chest chest = chests.Find((Chest item) => item.id.Equals(chestData[0]));
            if (chest != null)
            {
                // Saved ids that are not in the configured list are skipped. Chests missing from
                // the saved text keep their current state.
                chest.SetState(Convert.ToBoolean(chestData[1]));
            }
        }
        SaveChestsData();
    }
}
