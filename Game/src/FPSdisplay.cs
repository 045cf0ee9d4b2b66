/*
 * Shows a smoothed frame time and FPS on one label and the latest log lines on another. The on/off
 * flag and the log buffer are static, so Log works without an instance and the state is shared by
 * every instance.
 */
using System;
using UnityEngine;

/*! \brief Простейший отображатель FPS.
 * 
 * Класс выводит текущее значение FPS игры. Для включения или отключения вызовите ShowTrigger().
 */

public class FPSdisplay : SingletonMonoBehaviour<FPSdisplay>
{
	private static bool isOn = false;

    private static bool isOnLog = true;

	public enum AnchorPlace
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
	}

	[SerializeField]
	private UILabel fpsLbl = null;

	[SerializeField]
	private UILabel logsLbl = null;

	private float deltaTime = 0f;

	private float fps = 0f;

	private float msec = 0f;

	private static string[] logs = new string[20];
	
	private static string allLogs = string.Empty;

	void Start()
	{
		if (!isOn)
		{
			gameObject.SetActive(false);
		}

		Application.targetFrameRate = 60;
	}

	void Update() 
	{
		// Exponential smoothing gives the newest frame 10% weight: an average of 0.016 s and a
		// 0.026 s frame give 0.017 s.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;

		msec = deltaTime * 1000f;

		fps = 1f / deltaTime;
	}

	void FixedUpdate()
	{
		fpsLbl.text = String.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

		if (!logsLbl.text.Equals(allLogs))
		{
			logsLbl.text = allLogs;
		}
	}

	public void MemoryWarning(string msg)
	{
		Log(msg);
	}

	public bool IsOn
	{
		get
		{
			return isOn;
		}
	}

	public void ShowTrigger()
	{
		gameObject.SetActive(isOn = !isOn);
	}

	public static void Log(string log)
	{
        if (!isOnLog)
		{
			return;
		}

		// Every entry moves down one slot and the oldest of the 20 is dropped, so index 0 holds
		// the newest message; empty slots still add blank lines.
		for (int i = logs.Length - 2; i > -1; i--)
		{
			logs[i + 1] = logs[i];
		}

		logs[0] = log;

		allLogs = string.Empty;
		
		foreach(var newLog in logs)
		{
			allLogs += newLog + "\n";
		}
	}
}
