/*
 * Downloads one URL in a coroutine on its own GameObject, kept across scene loads, and hands the
 * bytes to the callback on success or logs the error. It then deregisters itself from
 * LoadFromWWWManager and destroys the GameObject.
 */
using System.Collections;
using UnityDebugging;
using UnityEngine;

public class WWWDataLoader : MonoBehaviour
{
	private WWW request;

	public float Progress
	{
		get
		{
			if (request == null)
			{
				// 0 before the request exists.
				return 0f;
			}
			return request.progress;
		}
	}

	public void LoadFrom(string url, System.Action<byte[]> resultCallback)
	{
		Object.DontDestroyOnLoad(base.gameObject);
		StartCoroutine(StartLoadingData(url, resultCallback));
	}

	private IEnumerator StartLoadingData(string url, System.Action<byte[]> resultCallback)
	{
		request = new WWW(url);
		yield return request;
		if (request.error == null)
		{
			if (resultCallback != null)
			{
				resultCallback(request.bytes);
			}
		}
		else
		{
			Debugging.DebugLogError("WWWDataLoader", $"StartLoadingData( {url}, callback )", request.error);
		}
		request.Dispose();
		LoadFromWWWManager.RemoveLoader(this);
		Object.Destroy(base.gameObject);
	}
}
