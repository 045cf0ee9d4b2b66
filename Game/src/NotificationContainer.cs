/*
 * Describes one local notification set up in the Unity inspector and turns its settings into what
 * a scheduler needs: a localized message, an absolute fire time, a repeat code and a payload
 * dictionary. The fire time is the current local time plus a configured delay, then moved past a
 * daily quiet window if it lands inside one. Each property recomputes its value on every read, so
 * two reads of FireTimeFromThisMoment can give different times.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NotificationContainer : MonoBehaviour 
{
	#region Enum
	/// <summary>
	/// The underlying integers reach the caller unchanged through RepeatInterval.
	/// </summary>
	public enum RepeatUnit
	{
		No = 0x0,
		OneMinute = 0x0040,
		OneHour = 0x0020,
		OneDay = 0x0010,
		OneWeek = 0x0100,
		OneMonth = 0x0008,
		OneYear = 0x0004
	}
	
	/// <summary>
	/// Values are second counts, but FireTimeFromThisMoment only switches on the member and never
	/// multiplies by them, so Month means calendar months, not 30 days.
	/// </summary>
	public enum TimeUnit
	{
		Now = 0,
		Second = 1,
		Minute = 60,
		Hour = 60 * 60,
		Day = 60 * 60 * 24,
		Week = 60 * 60 * 24 * 7,
		Month = 60 * 60 * 24 * 30,
		Year = 60 * 60 * 24 * 365
	}
	#endregion
	
	#region Editable Variables
	[SerializeField]
	private string messageKey;
	[SerializeField]
	private float fireAfter;
	[SerializeField]
	private TimeUnit fireAfterType;
	[SerializeField]
	private RepeatUnit repeateInterval;
	[SerializeField]
	private string[] payloadKeys;
	[SerializeField]
	private string[] payloadValues;
	/// <summary>
	/// Both bounds are read as "HH:MM" in local time; a value without a colon makes the
	/// Split(':')[1] lookup throw. Equal bounds disable the window.
	/// </summary>
	[SerializeField]
	private string beginQuietTime = "00:00";
	[SerializeField]
	private string endQuietTime = "00:00";
	#endregion
	
	#region Variables
	public string Message
	{
		get
		{
			return messageKey.Localized();
		}
	}
	
	public DateTime FireTimeFromThisMoment
	{
		get
		{
			switch (fireAfterType) 
			{
			case TimeUnit.Now:
				return ValidateByQuietTimeFilter(DateTime.Now);
			case TimeUnit.Second:
				return ValidateByQuietTimeFilter(DateTime.Now.AddSeconds(fireAfter));
			case TimeUnit.Minute:
				return ValidateByQuietTimeFilter(DateTime.Now.AddMinutes(fireAfter));
			case TimeUnit.Hour:
				return ValidateByQuietTimeFilter(DateTime.Now.AddHours(fireAfter));
			case TimeUnit.Day:
				return ValidateByQuietTimeFilter(DateTime.Now.AddDays(fireAfter));
			case TimeUnit.Week:
				// Week keeps fractions (0.5 adds 3.5 days), while Month and Year below truncate
				// fireAfter, so 1.5 months schedules one month ahead.
				return ValidateByQuietTimeFilter(DateTime.Now.AddDays(fireAfter * 7));
			case TimeUnit.Month:
				return ValidateByQuietTimeFilter(DateTime.Now.AddMonths((int)fireAfter));
			case TimeUnit.Year:
				return ValidateByQuietTimeFilter(DateTime.Now.AddYears((int)fireAfter));
			}
			return ValidateByQuietTimeFilter(DateTime.Now);
		}
	}
	
	public int RepeatInterval
	{
		get
		{
			return (int)repeateInterval;
		}
	}
	
	public Dictionary<string, string> Payload
	{
		get
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			
			// Keys and values pair by index up to the shorter array, so extra entries in the
			// longer one are dropped; a repeated key makes Dictionary.Add throw ArgumentException.
			for (int i = 0; i < payloadKeys.Length && i < payloadValues.Length; ++i) 
			{
				dict.Add(payloadKeys[i], payloadValues[i]);
			}
			
			return dict;
		}
	}
	#endregion
	
	#region Functions
	private DateTime ValidateByQuietTimeFilter(DateTime fireData)
	{
		// Leading zeros are trimmed first, so "00" becomes empty and the empty check reads it as
		// 0.
		string hour = beginQuietTime.Split(':')[0].TrimStart('0');
		string minute = beginQuietTime.Split(':')[1].TrimStart('0');
		
		int beginHour = hour.IsNullOrEmpty() ? 0 : Convert.ToInt32(hour);
		int beginMinute = minute.IsNullOrEmpty() ? 0 : Convert.ToInt32(minute);
		int beginInMinute = beginHour * 60 + beginMinute;
		
		hour = endQuietTime.Split(':')[0].TrimStart('0');
		minute = endQuietTime.Split(':')[1].TrimStart('0');
		
		int endHour = hour.IsNullOrEmpty() ? 0 : Convert.ToInt32(hour);
		int endMinute = minute.IsNullOrEmpty() ? 0 : Convert.ToInt32(minute);
		int endInMinute = endHour * 60 + endMinute;
		
		int fireTimeInMinute = fireData.Hour * 60 + fireData.Minute;
		
		int dayTimeTotalMinute = 24 * 60;
		
		// For a window inside one day, such as 01:00 to 06:00, a fire at 03:30, or exactly at
		// either bound, moves to 06:00 on the same date plus 1 to 10 random (possibly fractional)
		// minutes, keeping the original seconds.
		if (beginInMinute < endInMinute) 
		{
			if(fireTimeInMinute < beginInMinute || fireTimeInMinute > endInMinute)
				return fireData;
			
			DateTime resultTime = new DateTime(fireData.Year, fireData.Month, fireData.Day, 0, 0, fireData.Second);
			
			resultTime = resultTime.AddMinutes(endInMinute);
			resultTime = resultTime.AddMinutes(UnityEngine.Random.Range(1f, 10f));
			
			return resultTime;
		}
		else
		{
			// Here the window crosses midnight, as in 22:00 to 07:00. Only fires strictly between
			// 07:00 and 22:00 pass unchanged. Equal ends, as the default 00:00 to 00:00, mean no
			// quiet window, so every fire passes.
			if(beginInMinute == endInMinute || (fireTimeInMinute < beginInMinute && fireTimeInMinute > endInMinute))
				return fireData;
			
			DateTime resultTime = new DateTime(fireData.Year, fireData.Month, fireData.Day, 0, 0, fireData.Second);
			// With 22:00 to 07:00, a fire at 23:15 moves to 07:00 plus 1 to 10 minutes on the next
			// day, while one at 02:00 stays on its date and moves to 07:00 that morning.
			if(fireTimeInMinute > beginInMinute && fireTimeInMinute < dayTimeTotalMinute)
				resultTime = resultTime.AddDays(1);
			
			resultTime = resultTime.AddMinutes(endInMinute);
			resultTime = resultTime.AddMinutes(UnityEngine.Random.Range(1f, 10f));
			return resultTime;
		}
	}
	
	#endregion
}
