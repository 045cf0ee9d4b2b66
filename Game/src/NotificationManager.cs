/*
 * Puts platform local-notification calls behind one Unity singleton component. Public methods take
 * NotificationContainer objects or a raw message, time and payload, turn the fire time into whole
 * seconds from now and flatten the payload into parallel string arrays before calling the
 * native-layer methods. Native calls are made only in the iPhone player branches. Clearing cancels
 * local notifications, raises OnAllNotificationsCanceled and resets the badge to 0, and can run
 * automatically on the first Awake of a run and whenever the app resumes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NotificationManager : SingletonMonoBehaviour<NotificationManager> {
	public static event Action OnAllNotificationsCanceled;
	
	#region Editable Variables
	[SerializeField]
	private bool registerByStart;
	[SerializeField]
	private bool clearByRunApplication;
	[SerializeField]
	private bool clearByWakeUp;
	#endregion
	
	#region Runtime Variables
	/// <summary>
	/// Static, so it outlives any single manager instance: if the component is created again later
	/// in the same run, Awake does not clear a second time.
	/// </summary>
	private static bool clearedByRunApplication = false;
	#endregion
	
	#region Native Functions
	private void registerForPushNotification() { }
	
	private void addLocalNotification(string message, int fireAfterSecond, int intervalTypeValue, int pyloadCount, string[] pyloadKeys, string[] pyloadValues) { }
	
	private void alertLocalNotification(string message, int pyloadCount, string[] pyloadKeys, string[] pyloadValues) { }
	
	private void setBadgeNumber(int number) { }
	
	private void cancelAllLocalNotifications() { }
	#endregion
	
	#region Unity Functions
	private void RegisterNotification()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			registerForPushNotification();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
		}
	}
	
	private void AddLocalNotification(string message, int fireAfterSecond, int intervalTypeValue, Dictionary<string,string> pyload = null)
	{
		Debug.Log("Local notification in " + fireAfterSecond + " s, repeat " + intervalTypeValue + ": " + message);
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			NativeDictionary nativeDict = NativeDictionary.MarshallDictionary(pyload);
			addLocalNotification(message, fireAfterSecond, intervalTypeValue, nativeDict.numberEntries, nativeDict.keys, nativeDict.values);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
		}
	}
	
	private void AlertNowLocalNotification(string message, Dictionary<string, string> pyload = null)
	{
		Debug.Log("Local notification now: " + message);
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			registerForPushNotification();
			NativeDictionary nativeDict = NativeDictionary.MarshallDictionary(pyload);
			alertLocalNotification(message, nativeDict.numberEntries, nativeDict.keys, nativeDict.values);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
		}
	}

	private void SetBadgeNumber(int number)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			setBadgeNumber (number);
		}
	}
	
	private void CancelAllLocalNotifications()
	{
		Debug.Log("Local notifications cancelled");
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			cancelAllLocalNotifications();
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
		}
	}
	
	protected override void Awake()
	{
		if(registerByStart)
			RegisterNotification();
		
		if(clearByRunApplication && clearedByRunApplication == false)
		{
			ClearAllNotifications();
			
			clearedByRunApplication = true;
		}
		
		base.Awake();
	}
	
	protected override void OnDestroy() 
	{
		// Setting the static event to null drops every subscriber, including those added by other
		// objects, whenever this component is destroyed.
		OnAllNotificationsCanceled = null;
		base.OnDestroy();
	}
	
	#endregion
	
	#region Functions
	public void AddLocalNotification(NotificationContainer notification)
	{
		// FireTimeFromThisMoment is read here, so its quiet-window shift and random minutes are
		// fixed at the moment of this call.
		AddLocalNotification(notification.Message, notification.FireTimeFromThisMoment, notification.RepeatInterval, notification.Payload);
	}
	
	public void AddLocalNotification(NotificationContainer[] notifications)
	{
		foreach (NotificationContainer notification in notifications) {
			AddLocalNotification(notification);
		}
	}
	
	public void AddLocalNotification(string message, DateTime fireTime, int repeatInterval, Dictionary<string,string> payload = null)
	{
		RegisterNotification();
		// RegisterNotification runs before every add. The delay is truncated to whole seconds: a
		// fire time 90.7 s ahead gives 90, and a time already past gives a negative count that is
		// passed on as is.
		AddLocalNotification(message, (int)fireTime.Subtract(DateTime.Now).TotalSeconds, repeatInterval, payload);
	}
	
	public void AlertLocalNotification(string message, Dictionary<string,string> payload = null)
	{
		RegisterNotification();
		AlertNowLocalNotification(message, payload);
	}
	
	/// <summary>
	/// The event is raised after the native cancel, only when it has subscribers, and its handlers
	/// run synchronously inside this call.
	/// </summary>
	public void CancelLocalNotifications()
	{
		CancelAllLocalNotifications();
		if(OnAllNotificationsCanceled != null)
			OnAllNotificationsCanceled();
	}
	
	public void ClearLocalNotifications()
	{
	}
	
	public void ClearRemoteNotifications()
	{
	}
	
	/// <summary>
	/// Awake and OnApplicationPause call this too, so OnAllNotificationsCanceled subscribers are
	/// also notified on those automatic clears.
	/// </summary>
	public void ClearAllNotifications()
	{
		ClearLocalNotifications();
		CancelLocalNotifications();
		ClearRemoteNotifications();
		SetBadgeNumber(0);
	}
	#endregion
	
	#region Native Variable Class
	/// <summary>
	/// Flattens a payload into a count plus key and value arrays sharing indices, the shape the
	/// native methods take. A null or empty dictionary yields count 0 and null arrays.
	/// </summary>
	private class NativeDictionary
	{
		public int numberEntries;
		public string[] keys;
		public string[] values;
		
		public NativeDictionary()
		{
			numberEntries = 0;
			keys = null;
			values = null;
		}
		
		public static NativeDictionary MarshallDictionary(Dictionary<string,string> dictionary) 
		{
			NativeDictionary returnVal = new NativeDictionary();
			if(dictionary != null && dictionary.Count > 0)
			{
				returnVal.keys = new string[dictionary.Count];
				returnVal.values = new string[dictionary.Count];
				returnVal.numberEntries = 0;
				// Indices follow the dictionary's enumeration order, and keys[i] always pairs with
				// values[i].
				foreach(KeyValuePair<string, string> kvp in dictionary)
				{
					returnVal.keys[returnVal.numberEntries] = kvp.Key as string;
					returnVal.values[returnVal.numberEntries] = kvp.Value;
					returnVal.numberEntries++;
				}
			}
			return returnVal;
		}
		
		public static NativeDictionary MarshallDictionary(Dictionary<string,object> dictionary) 
		{
			NativeDictionary returnVal = new NativeDictionary();
			if(dictionary != null && dictionary.Count > 0)
			{
				returnVal.keys = new string[dictionary.Count];
				returnVal.values = new string[dictionary.Count];
				returnVal.numberEntries = 0;
				foreach(KeyValuePair<string, object> kvp in dictionary)
				{
					returnVal.keys[returnVal.numberEntries] = kvp.Key as string;
					// Values become strings through ToString, so a null value throws
					// NullReferenceException here.
					returnVal.values[returnVal.numberEntries] = kvp.Value.ToString();
					returnVal.numberEntries++;
				}
			}
			return returnVal;
		}
	}
	#endregion


	#region Application Events

	private void OnApplicationPause(bool pause) {
		// pause is false when the application returns to the foreground; only then, and only with
		// clearByWakeUp set, is everything cleared.
		if (!pause) {
			if (clearByWakeUp) {
				ClearAllNotifications ();
			}
		}
	}
	#endregion
}
