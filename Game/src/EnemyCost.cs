/*
 * Holds an enemy's gold and experience rewards, read from one CSV row. It scales each reward down
 * by hero level and keeps the result inside a minimum and maximum band.
 */
using ReadWriteCsv;
using System;
using UnityEngine;

public class EnemyCost
{
	private int gold;

	private int exp;

	private int minGold;

	private int minExp;

	private int maxGold;

	private int maxExp;

	public EnemyCost(CsvRow row)
	{
		// The columns go gold, exp, minGold, maxGold, minExp, maxExp, so the min and max values
		// for gold come before those for exp.
		gold = Convert.ToInt32(row[1]);
		exp = Convert.ToInt32(row[2]);
		minGold = Convert.ToInt32(row[3]);
		maxGold = Convert.ToInt32(row[4]);
		minExp = Convert.ToInt32(row[5]);
		maxExp = Convert.ToInt32(row[6]);
	}

	public EnemyCost()
	{
		gold = 0;
		exp = 0;
		minGold = 0;
		minExp = 0;
		maxGold = 0;
		maxExp = 0;
	}

	public int GetGold(int heroLevel)
	{
		// Integer division comes first, then the clamp. With gold 100, hero level 3, min 10 and
		// max 50, 100/3 gives 33. A hero level of 0 throws DivideByZeroException.
		return Mathf.Min(maxGold, Mathf.Max(minGold, gold / heroLevel));
	}

	public int GetExp(int heroLevel)
	{
		return Mathf.Min(maxExp, Mathf.Max(minExp, exp / heroLevel));
	}
}
