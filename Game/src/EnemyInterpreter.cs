/*
 * Groups weighted enemy choices by a type key and picks one at random on each request. Add appends
 * an entry to the list for its type, creating the list on first use. GetEnemy hands that list to
 * Helper.ThrowDice, which sees each entry through IChance, whose Value is the entry's chance. The
 * chosen entry also supplies a chest id through an out parameter.
 */
using System.Collections.Generic;

public class EnemyInterpreter
{
	/// <summary>
	/// Only Value is exposed through IChance; Enemy and ChestId are read back once ThrowDice has
	/// chosen an entry.
	/// </summary>
	private struct EnemySelectData : IChance
	{
		private string enemy;

		private float chance;

		private string chestId;

		public string Enemy
		{
			get
			{
				return enemy;
			}
		}

		public float Value
		{
			get
			{
				return chance;
			}
		}

		public string ChestId
		{
			get
			{
				return chestId;
			}
		}

		public EnemySelectData(string enemyName, float chance, string chestId)
		{
			enemy = enemyName;
			this.chance = chance;
			this.chestId = chestId;
		}
	}

	private Dictionary<string, List<EnemySelectData>> types;

	public EnemyInterpreter()
	{
		types = new Dictionary<string, List<EnemySelectData>>();
	}

	public void Add(string type, string enemy, float chance, string chestId)
	{
		if (!types.ContainsKey(type))
		{
			types.Add(type, new List<EnemySelectData>());
		}
		types[type].Add(new EnemySelectData(enemy, chance, chestId));
	}

	public string GetEnemy(string type, out string chestId)
	{
		// An unknown type gives empty strings for both the enemy and the chest id instead of
		// throwing.
		if (!types.ContainsKey(type))
		{
			chestId = string.Empty;
			return string.Empty;
		}
		EnemySelectData enemySelectData = Helper.ThrowDice(types[type].ToArray());
		chestId = enemySelectData.ChestId;
		return enemySelectData.Enemy;
	}
}
