// Stand-in for the Google Play OBB downloader plug-in (GooglePlayDownloader): not on Android, so there is no expansion storage and nothing to fetch.
using System;
using System.IO;

public static class GooglePlayDownloader
{
	public static bool IsRunningOnAndroid
	{
		get
		{
			return false;
		}
	}

	/// <summary>
	/// Where expansion files live; null means external storage is unavailable, which is always so here.
	/// </summary>
	public static string GetExpansionFilePath()
	{
		return null;
	}

	/// <summary>
	/// True when the folder holds a main expansion file (main.*.obb).
	/// </summary>
	public static bool IsExistMainOBB(string expansionFilePath)
	{
		if (string.IsNullOrEmpty(expansionFilePath) || !Directory.Exists(expansionFilePath))
			return false;

		return Directory.GetFiles(expansionFilePath, "main.*.obb").Length > 0;
	}

	public static void FetchOBB()
	{
		Console.WriteLine("GooglePlayDownloader.FetchOBB: no Google Play download service here; nothing fetched.");
	}
}
