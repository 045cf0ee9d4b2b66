// Stand-in support shared by the plug-in stand-ins (Facebook, Prime31, SimpleJson): a next-frame callback queue and a plain JSON reader; not part of any vendor library.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace StandIns
{
	/// <summary>
	/// Runs callbacks on the main thread in the next frame, as a native plug-in's answers arrive. A hidden
	/// object carrying this component is made on first use and kept across scene loads.
	/// </summary>
	internal sealed class NextFrameCallbacks : MonoBehaviour
	{
		private static readonly object gate = new object();

		private static readonly List<Action> queued = new List<Action>();

		private static NextFrameCallbacks runner;

		public static void Post(Action callback)
		{
			if (callback == null)
				return;

			lock (gate)
			{
				queued.Add(callback);
			}

			if (runner == null)
			{
				var host = new GameObject("PluginCallbacks");
				DontDestroyOnLoad(host);
				runner = host.AddComponent<NextFrameCallbacks>();
			}
		}

		/// <summary>
		/// Runs what is queued now (what a callback queues waits for the next frame).
		/// </summary>
		public static void RunQueued()
		{
			Action[] batch;
			lock (gate)
			{
				if (queued.Count == 0)
					return;
				batch = queued.ToArray();
				queued.Clear();
			}

			foreach (var callback in batch)
			{
				try
				{
					callback();
				}
				catch (Exception exception)
				{
					Debug.LogException(exception);
				}
			}
		}

		private void Update()
		{
			RunQueued();
		}

		private void OnDestroy()
		{
			if (runner == this)
				runner = null;
		}
	}

	/// <summary>
	/// Reads JSON into plain objects: Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long,
	/// double, bool and null (dates stay strings).
	/// </summary>
	internal static class PlainJson
	{
		public static object Parse(string json)
		{
			if (json == null)
				return null;

			using (var reader = new JsonTextReader(new StringReader(json)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				reader.FloatParseHandling = FloatParseHandling.Double;
				var token = JToken.ReadFrom(reader);
				return ToPlain(token);
			}
		}

		public static object ToPlain(JToken token)
		{
			if (token == null)
				return null;

			switch (token.Type)
			{
				case JTokenType.Object:
					var dictionary = new Dictionary<string, object>();
					foreach (var property in ((JObject)token).Properties())
					{
						dictionary[property.Name] = ToPlain(property.Value);
					}
					return dictionary;
				case JTokenType.Array:
					var list = new List<object>();
					foreach (var item in (JArray)token)
					{
						list.Add(ToPlain(item));
					}
					return list;
				case JTokenType.Integer:
					var integer = ((JValue)token).Value;
					// Integers beyond long stay BigInteger.
					return integer is long ? integer : (integer is int ? (object)Convert.ToInt64(integer) : integer);
				case JTokenType.Float:
					return Convert.ToDouble(((JValue)token).Value);
				case JTokenType.Boolean:
					return (bool)((JValue)token).Value;
				case JTokenType.Null:
				case JTokenType.Undefined:
					return null;
				default:
					var value = ((JValue)token).Value;
					return value == null ? null : Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		public static string Write(object value)
		{
			return JsonConvert.SerializeObject(value);
		}
	}
}
