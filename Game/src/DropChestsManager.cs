/*
 * Singleton registry of drop chests. In Awake it gathers the DropChest components on its own
 * GameObject and loads each one's weights from the CSV at chancePresetsPath + PresetName, then
 * indexes the chest by Id. TryDropChest rolls a chest's drop percent and spawns a pooled chest at
 * the owner's position. When a spawned chest reports it is open, it leaves the in-game list and is
 * credited to the player.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class DropChestsManager : SingletonMonoBehaviour<DropChestsManager>
{
    [SerializeField]
    private GameObject chestTemplate;
    [SerializeField]
    private string chancePresetsPath = "DropChestChances/";

    private readonly Dictionary<string, DropChest> chestsData = new Dictionary<string, DropChest>();
    private readonly List<GameChestControl> chestsInGame = new List<GameChestControl>();


    public bool TryDropChest(string chestId, GamePerson owner)
    {
        // Helper.ThrowDice decides the drop from the chest's DropPercent.
        if (Helper.ThrowDice(GetChestById(chestId).DropPercent))
        {
            SpawnChest(chestId, owner.Position);
            return true;
        }

        return false;
    }

    public DropChest GetChestById(string chestId)
    {
        return chestsData.ContainsKey(chestId) ?
            chestsData[chestId] :
            null;
    }

    public DropChestType GetChestTypeById(string chestId)
    {
        return chestsData.ContainsKey(chestId) ?
            chestsData[chestId].Type :
            DropChestType.Common;
    }

    public string GetChestNameById(string chestId)
    {
        return chestsData.ContainsKey(chestId) ?
            chestsData[chestId].Name :
            string.Empty;
    }

    protected override void Awake()
    {
        base.Awake();
        DropChest[] chestList = GetComponents<DropChest>();
        if (chestList != null)
        {
            foreach (DropChest chest in chestList)
            {
				// Both streams are disposed once Init has read the preset.
				using (MemoryStream dataStream = new MemoryStream( PreloadCSVConfigsManager.LoadCsvFile( chancePresetsPath + chest.PresetName ) ) )
				{
                	using (ReadWriteCsv.CsvFileReader elf = new ReadWriteCsv.CsvFileReader (dataStream)) {
						chest.Init (elf);
					}
				}
                // Dictionary.Add throws on a duplicate Id, so each DropChest needs a distinct Id.
                chestsData.Add(chest.Id, chest);
            }
        }
    }

    private void SpawnChest(string chestId, Vector3 pos)
    {
        GameChestControl chestControl = ObjectPoolController.Instantiate(chestTemplate, pos, Quaternion .identity).GetComponent<GameChestControl>();
        chestControl.Init(chestId);
        chestsInGame.Add(chestControl);

        // Removing before adding keeps a single subscription when a pooled instance is reused.
        chestControl.ChestOpened -= ChestOpened;
        chestControl.ChestOpened += ChestOpened;
    }

    private void ChestOpened(GameChestControl chest)
    {
        chestsInGame.Remove(chest);
        // Each opened chest adds one chest of its id to the player.
        PlayersManager.Instance.AddChest(chest.ChestId, 1);
    }

    protected override void OnDestroy()
    {
        chestsInGame.Clear();
        base.OnDestroy();
    }

}
