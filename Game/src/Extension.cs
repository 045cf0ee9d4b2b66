using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


public static class Extension
{
	/*! \brief Swap values in List<>.
	 */

	public static void Swap<T>(this List<T> list, int firstIndex, int secondIndex)
	{
		// Both indices must be valid. Equal indices leave the list unchanged.
		T temp = list[firstIndex];

		list[firstIndex] = list[secondIndex];
		list[secondIndex] = temp;
	}

	/*! \brief Swap values in array.
	 */

	public static void Swap<T>(this T[] array, int firstIndex, int secondIndex)
	{
		T temp = array[firstIndex];
		
		array[firstIndex] = array[secondIndex];
		array[secondIndex] = temp;
	}

	/*! \brief found out str IsNullOrEmpty
	 * 
	 * if str IsNullOrEmpty returns true otherwise - false
	 */

	public static bool IsNullOrEmpty(this string s)
	{
		return string.IsNullOrEmpty(s);
	}

	/*! \brief found out array IsNullOrEmpty
	 * 
	 * if array IsNullOrEmpty or array's length 0 returns true otherwise - false
	 */

	public static bool IsNullOrEmpty(this System.Array a)
	{
		// Works for any array type. Null and zero length both count as empty.
		return a == null || a.Length == 0;
	}

	/*! \brief Оболочка для поиска в массиве по предикату (C# 3.0).
	 */

	public static T Find<T>(this T[] a, Predicate<T> match)
	{
		// Returns default(T) when nothing matches. A null array throws ArgumentNullException.
		return Array.Find<T>(a, match);
	}

	/*! \brief Converting string[] to bool[]
	 * 
	 * performs a conversion from String[] to bool[]
	 */
	
	public static bool[] ToBoolArray(this string[] a)
	{
		bool[] temp = new bool[a.Length];
		for (int i = 0; i < temp.Length; i++)
		{
			// Case-insensitive "true" or "false". A null entry gives false, and other text throws
			// FormatException.
			temp[i] = Convert.ToBoolean(a[i]);
		}
		return temp;
	}

	/*! \brief Converting string[] to int[]
	 * 
	 * performs a conversion from String[] to int[]
	 */

	public static int[] ToIntArray(this string[] a)
	{
		int[] temp = new int[a.Length];
		for (int i = 0; i < temp.Length; i++)
		{
			// A null entry gives 0. Text that is not a number throws FormatException.
			temp[i] = Convert.ToInt32(a[i]);
		}
		return temp;
	}

	/*! \brief Converting T to string[]
	 * 
	 * performs a conversion from T to String[]
	 */
	
	public static string[] ToStringArray<T>(this T[] a)
	{
		string[] temp = new string[a.Length];
		for (int i = 0; i < temp.Length; i++)
		{
			// A null element throws NullReferenceException.
			temp[i] = a[i].ToString();
		}
		return temp;
	}

	/*! \brief Converting List<T> to string[]
	 * 
	 * performs a conversion from List<T> to String[]
	 */

	public static string[] ToStringArray<T>(this List<T> a)
	{
		string[] temp = new string[a.Count];
		for (int i = 0; i < temp.Length; i++)
		{
			temp[i] = a[i].ToString();
		}
		return temp;
	}

	/*! \brief Converting T to string[]
	 * 
	 * performs a conversion from List<T> to String[] in addition string addition on the first place
	 */

	public static string[] ToStringArray<T>(this T[] a, string add)
	{
		// The result is one longer than the source, with add in front. {1, 2} with "x" gives {"x",
		// "1", "2"}.
		string[] temp = new string[a.Length + 1];
		temp[0] = add;
		for (int i = 1; i < temp.Length; i++)
		{
			temp[i] = a[i - 1].ToString();
		}
		return temp;
	}

	/*! /brief Get week of year support
	 */

	public static int GetWeekOfYear(this DateTime date)
	{
		Calendar calendar = CultureInfo.InvariantCulture.Calendar;
		var day = calendar.GetDayOfWeek(date);
		// Monday to Wednesday move forward three days into that week's Thursday. The week then
		// counts in the year that holds its Thursday, as ISO 8601 numbering does.
		if (day >= DayOfWeek.Monday && day <= DayOfWeek.Wednesday)
		{
			date = date.AddDays(3);
		}
		return calendar.GetWeekOfYear(date, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
	}

	/*! \brief Converting string to float
	 * 
	 * same parsing as Helper.ConvertToFloat: commas become dots, null or empty gives 0
	 */

	public static float ConvertToFloat(this string s)
	{
		return Helper.ConvertToFloat(s);
	}

	/*! \brief Reset local transform
	 * 
	 * local position zero, local rotation identity, local scale one
	 */

	public static void ResetLocal(this Transform t)
	{
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}

	/*! \brief Get or add component
	 * 
	 * returns the T on the component's game object, adding one when there is none
	 */

	public static T GetOrAddComponent<T>(this Component c) where T : Component
	{
		T result = c.GetComponent<T>();
		if (result == null)
		{
			result = c.gameObject.AddComponent<T>();
		}
		return result;
	}

	/*! \brief Set local position y
	 * 
	 * changes only the y of the local position
	 */

	public static void SetLocalPositionY(this Transform t, float y)
	{
		Vector3 position = t.localPosition;
		position.y = y;
		t.localPosition = position;
	}
}
