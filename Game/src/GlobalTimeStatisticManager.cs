/*
 * Accumulates unscaled play time across scenes and runs, adding it to a PlayerPrefs total in
 * 600-second chunks and once more on quit. Each save reloads the total and logs an analytics event
 * when it passes the stored hour mark.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalTimeStatisticManager : SingletonMonoBehaviour<GlobalTimeStatisticManager> {	
	private float activityTime = 0;
	private float lastTime = 0;
	private string hourKey = "LASTP_HOUR";
	private string activityKey = "ACTIVITY_TIME";

	protected override void Awake() {
		base.Awake();

		DontDestroyOnLoad( this );
		lastTime = PlayerPrefs.GetFloat( activityKey, 0.0f );
	}

	void Update() {
		activityTime += Time.unscaledDeltaTime;
		
		if( activityTime >= 600.0f ) {
			SaveActivityTime( 600.0f );
			// Subtracting rather than zeroing keeps the overshoot, so frame time past 600 is not
			// lost.
			activityTime -= 600.0f;
		}
	}

	void SaveActivityTime( float time ) {
		PlayerPrefs.SetFloat( activityKey, lastTime + time );
		lastTime = PlayerPrefs.GetFloat( activityKey, 0.0f );
		int lastHour = PlayerPrefs.GetInt( hourKey, 0 );
		float time1 = lastTime / 3600.0f;
		// Example: the first 600-second save gives time1 ≈ 0.167, which is above 0, so it logs and
		// stores ceil = 1; the next event waits until the total passes one hour.
		if( lastHour < time1 ) {
			AnalyticsManager.LogEvent( "Activity Time", new Dictionary<string, object>(){ { "time", time1 }}, AnalyticsPlugins.Both );
			PlayerPrefs.SetInt( hourKey, Mathf.CeilToInt( time1 ) );
		}
	}

	void OnApplicationQuit() {
		SaveActivityTime( activityTime );
	}
}
