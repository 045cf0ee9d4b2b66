/*
 * Static helpers for weighted and excluded random draws, string parsing and a country-code lookup,
 * mostly independent of each other. Random draws use UnityEngine.Random and follow its seed.
 * ConvertToInt and Hash report bad input through Debugging.DebugLogError instead of throwing.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityDebugging;

public static class Helper
{
	/// <summary>
	/// Builds a bool array in which about percentage of amountEvents entries are true, split into
	/// blocks with one flip at a random offset in each block. Example: 0.3 and 10 give 3 events in
	/// blocks of 3, 3 and 4, so indexes 0–2, 3–5 and 6–9 each get one true.
	/// </summary>
	public static bool[] GetSequenceOfEvents(float percentage, float amountEvents)
	{
		/// <value>
		/// Последовательность bool
		/// </value>

		bool[] sequence = new bool[(int)amountEvents];

		// A negative value counts by its absolute value and anything above 1 is capped, so -0.3
		// behaves like 0.3.
		percentage = Mathf.Min(1.0f, Mathf.Abs(percentage));

		/// <value>
		/// Количество появлений событий
		/// </value>

		float amountMaxSpawn = Mathf.Round(percentage * amountEvents);

		/// <value>
		/// Документация:
		/// 
		///		- true: события, которые встречаюсят certainlyMaxSpawn
		/// 
		///		- false: в сумме не certainlyMaxSpawn случаев
		/// </value>
		
		bool isEvent = true;

		// Above half, the rarer outcome is placed instead: 0.7 of 10 places 3 false values on a
		// true background.
		if (amountMaxSpawn > amountEvents / 2)
		{
			amountMaxSpawn = amountEvents - amountMaxSpawn;

			isEvent = false;
		}

		/// <value>
		/// Кол-во итераций
		/// </value>

		int amountIdentity = (int)(amountEvents / amountMaxSpawn);
		
		/// <value>
		/// Оставшиеся итерации
		/// </value>
		
		int amountResIdentity = (int)(amountEvents - amountMaxSpawn * amountIdentity);

		/// <value>
		/// Индекс в массиве <~ {amountEvents}
		/// </value>

		int spawnIndex = 0;

		int currentCountIdentity;

		// Стандартные значения в массиве

		for (int i = 0; i < amountEvents; i++)
		{
			sequence[i] = !isEvent;
		}

		// Заполнение массива событиями

		for (int i = 1; i <= amountMaxSpawn; i++)
		{
			// The last amountResIdentity blocks each take one extra slot, so the block sizes add
			// up to amountEvents.
			if (i <= amountMaxSpawn - amountResIdentity)
			{
				currentCountIdentity = amountIdentity;
			}

			else
			{
				currentCountIdentity = amountIdentity + 1;
			}

			/// <value>
			/// Номер события [1{по даной плоскости}; {по даной плоскости}]
			/// </value>

			int eventIndex = UnityEngine.Random.Range(1, currentCountIdentity);

			// Integer Random.Range excludes its maximum, so the offset runs from 1 to block size
			// minus 1, and the first slot of a block is never flipped.
			sequence[spawnIndex + eventIndex] = !sequence[spawnIndex + eventIndex];

			spawnIndex += currentCountIdentity;
		}

		return sequence;
	}

	public static bool[] GetSequenceOfEvents(int percentage, float amountEvents)
	{
		return GetSequenceOfEvents(percentage / 100f, amountEvents);
	}

	public static bool IsNulOrDefault<T>(T value)
	{
		return EqualityComparer<T>.Default.Equals(value, default(T));
	}

	/*! \brief Генератор случайного ключа заданного размера.
	 */

	public static string GetRandomKey(int size)
	{
		StringBuilder builder = new StringBuilder();

		for (int i = 0; i < size; i++)
		{
			// Each character code is floor(26 × r + 65) for a random r in [0, 1]; r = 0.5 gives
			// 78, the letter N.
			builder.Append(Convert.ToChar(Convert.ToInt32(Mathf.Floor(26f * UnityEngine.Random.Range(0f, 1f) + 65f))));
		}

		return builder.ToString();
	}

	/*! \brief Аналог литерала hash из Ruby.
	 */

	public static Hashtable Hash(params object[] args)
	{
		// Arguments alternate key and value: Hash("speed", 2, "loop", true) holds two entries.
		// Hashtable.Add throws on a repeated key.
		Hashtable hashTable = new Hashtable(args.Length / 2);

		if (args.Length % 2 != 0)
		{
			Debugging.DebugLogError("Helper class", "Hash()", "Hash requires an even number of arguments!");

			return null;
		}
		else
		{
			int i;

			for (i = 0; i < args.Length - 1; i += 2)
			{
				hashTable.Add(args[i], args[i + 1]);
			}

			return hashTable;
		}
	}

	public static int ConvertToInt(string str)
	{
		try
		{
			// A null or empty string gives 0, and an unparsable one is logged and gives 0; an
			// OverflowException is not caught here.
			return Extension.IsNullOrEmpty(str) ? 0 : Convert.ToInt32(str);
		}

		catch (FormatException e)
		{
			Debugging.DebugLogError("Helper class", "ConvertToInt()", "FormatExepsion - " + str + " \n " + e.Message);

			return 0;
		}
	}

	public static float ConvertToFloat(string str)
	{
		// Commas become dots before invariant parsing, so "1,5" and "1.5" both give 1.5.
		return Extension.IsNullOrEmpty(str) ? 0f : Convert.ToSingle(str.Replace(",", "."), System.Globalization.CultureInfo.InvariantCulture);
	}

	public static string GetOnlyDigits(string source)
	{
		StringBuilder builder = new StringBuilder();

		for (int i = 0; i < source.Length; i++)
		{
			// Keeps digits and both decimal separators in their order: "$1,299.00" gives
			// "1,299.00".
			if (!char.IsDigit(source[i]) && !source[i].Equals('.') && !source[i].Equals(','))
			{
				continue;
			}

			builder.Append(source[i]);
		}

		return builder.ToString();
	}

	public static string GetCurrencySymbol(string source)
	{
		for (int i = 0; i < source.Length; i++)
		{
			// Returns the first currency-category character, such as "€" in "€12", or an empty
			// string when there is none.
			if (char.IsSymbol(source[i]) && System.Globalization.CharUnicodeInfo.GetUnicodeCategory(source[i]).Equals(System.Globalization.UnicodeCategory.CurrencySymbol))
			{
				return source[i].ToString();
			}
		}

		return string.Empty;
	}

	/*! \brief Вероятностный функционал.
	 * 
	 * Упрощенный метод бросания костей.
	 */

	public static bool ThrowDice(float percent)
	{
		percent = Mathf.Clamp01(percent);

		// Rounds to a whole percent and sets that many of 100 slots to true, so 0.256 gives 26
		// true slots and a 26% chance.
		int amountIdentity = (int)(percent * 100f + 0.5f);

		bool[] valus = new bool[100];

		for (int i = 0; i < valus.Length; i++)
		{
			valus[i] = i < amountIdentity;
		}

		return valus[UnityEngine.Random.Range(0, valus.Length)];
	}

	/*! \brief Вероятностный функционал.
	 * 
	 * Метод бросания костей.
	 */

	public static T ThrowDice<T>(T[] chances) where T : IChance
	{
		float sum = 0f;

		foreach (var c in chances)
		{
			sum += c.Value;
		}

		List<T> temp = new List<T>();

		foreach (var c in chances)
		{
			// Each option fills slots by its rounded share of the total: values 1, 1 and 2 give
			// 25, 25 and 50 entries, while three equal values give 33 each.
			int amountIdentity = (int)(c.Value * 100f / sum + 0.5f);

			for (int i = 0; i < amountIdentity; i++)
			{
				temp.Add(c);
			}
		}

		return temp[UnityEngine.Random.Range(0, temp.Count)];
    }

	public static int RandomValue(int min, int max, params int[] exceptions)
	{
		// Returns min without drawing when min equals max or the exceptions are at least as many
		// as the range width. Otherwise it draws from [min, max) until a value is not an
		// exception; for 0, 5 with exception 2 the result is 0, 1, 3 or 4.
		if (exceptions.Length >= Mathf.Abs(max - min) || min == max)
		{
			return min;
		}

		while (true)
		{
            int value = UnityEngine.Random.Range(min, max);

			bool isException = false;
            
			foreach (var ex in exceptions)
			{
				if(value == ex)
				{
					isException = true;
					break;
				}
			}

			if (!isException)
			{
				return value;
			}
		}
	}

	public static float RandomValue(float min, float max, params float[] exceptions)
	{
		// A draw within 0.0001 of an exception is rejected and drawn again; a range narrower than
		// that returns min.
		if (Mathf.Abs(min - max) < 0.0001f)
		{
			return min;
		}

		while (true)
		{
			float value = UnityEngine.Random.Range(min, max);

			bool isException = false;
			
			foreach (var ex in exceptions)
			{
				if(Mathf.Abs(value - ex) < 0.0001f)
				{
					isException = true;
					break;
				}
			}

			if (!isException)
			{
				return value;
			}
		}
	}

	public static string GetCountryISOCode(string countryName)
	{		
		// The name is trimmed and lowercased, so " Great Britain " gives "GBR"; names not listed
		// give "UNK".
		switch (countryName.Trim().ToLower())
		{		
		case "belgium":
			return "BEL";
			
		case "belarus":
			return "BLR";
			
		case "germany":
			return "DEU";
			
		case "spain":
			return "ESP";
			
		case "finland":
			return "FIN";
			
		case "france":
			return "FRA";
			
		case "united kingdom":
		case "great britain":
		case "britain":
			return "GBR";
			
		case "ireland":
			return "IRL";
			
		case "israel":
			return "ISR";
			
		case "italy":
			return "ITA";
			
		case "japan":
			return "JPN";
			
		case "kazakhstan":
			return "KAZ";
			
		case "norway":
			return "NOR";
			
		case "poland":
			return "POL";
			
		case "romania":
			return "ROU";
			
		case "russia":
			return "RUS";
			
		case "sweden":
			return "SWE";
			
		case "tajikistan":
			return "TJK";
			
		case "turkmenistan":
			return "TKM";
			
		case "turkey":
			return "TUR";
			
		case "ukraine":
			return "UKR";
			
		case "united states":
		case "america":
		case "usa":
			return "USA";
			
		case "uzbekistan":
			return "UZB";
			
		case "zimbabwe":
			return "ZWE";
		
		default:
			return "UNK";
		}
	}
}
