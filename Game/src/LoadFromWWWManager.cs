/*
 * Starts at most one download per source name and tracks it until the loader reports back.
 * LoadDataRequest either returns the running loader's progress or creates a WWWDataLoader on a new
 * GameObject; the loader calls RemoveLoader when done, after which the same source can be
 * requested again.
 */
using System.Collections.Generic;
using System.IO;
using UnityDebugging;
using UnityEngine;

public static class LoadFromWWWManager
{
	public const string version = "1";

	public static string wwwPath = "http://settings.example/get-settings?time={0}&filename=release/{1}/{2}";

	private static Dictionary<string, WWWDataLoader> wwwDataLoaders = new Dictionary<string, WWWDataLoader>();

	public static float LoadDataRequest(string source, System.Action<byte[]> resultCallback)
	{
		if (wwwDataLoaders.ContainsKey(source))
		{
			return wwwDataLoaders[source].Progress;
		}
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			WWWDataLoader loader = new GameObject().AddComponent<WWWDataLoader>();
			loader.name = source + "_DataLoader";
			string cachePath = Application.persistentDataPath + "/" + source + ".csv";
			// The cached file's creation time fills the first format slot, empty when no cache
			// file exists; spaces in the result are encoded as %20 below.
			string cacheTime = (File.Exists(cachePath) ? new FileInfo(cachePath).CreationTimeUtc.ToString() : string.Empty);
			string url = string.Format(wwwPath, cacheTime, "1", source + ".csv").Replace(" ", "%20");
			loader.LoadFrom(url, resultCallback);
			wwwDataLoaders.Add(source, loader);
			return loader.Progress;
		}
		Debugging.DebugLogError("LoadFromWWWManager", string.Format("LoadDataRequest( {0}, callback )", source), "Network not reachable");
		// -1 marks that no request was started.
		return -1f;
	}

	public static void RemoveLoader(WWWDataLoader doneLoader)
	{
		foreach (KeyValuePair<string, WWWDataLoader> wwwDataLoader in wwwDataLoaders)
		{
			if (wwwDataLoader.Value == doneLoader)
			{
				wwwDataLoaders.Remove(wwwDataLoader.Key);
				break;
			}
		}
	}
}
