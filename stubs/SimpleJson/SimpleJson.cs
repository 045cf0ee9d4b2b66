// Stand-in for the SimpleJson library (SimpleJson.SimpleJson): serializes and parses JSON through Newtonsoft.Json; objects come back as Dictionary<string, object>, arrays as List<object>, numbers as long or double.
using System;
using Newtonsoft.Json;
using StandIns;

namespace SimpleJson
{
	public static class SimpleJson
	{
		/// <summary>
		/// Enums are written as numbers.
		/// </summary>
		public static string SerializeObject(object json)
		{
			return PlainJson.Write(json);
		}

		/// <summary>
		/// Plain objects: Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, long, double, bool or null.
		/// </summary>
		public static object DeserializeObject(string json)
		{
			if (string.IsNullOrWhiteSpace(json))
				return null;

			return PlainJson.Parse(json);
		}

		/// <summary>
		/// Empty text gives default(T); malformed text throws Newtonsoft.Json.JsonException.
		/// When T can hold the plain objects (Dictionary&lt;string, object&gt;, List&lt;object&gt;, object...),
		/// they are returned; other types are filled by Newtonsoft.Json.
		/// </summary>
		public static T DeserializeObject<T>(string json)
		{
			var plain = DeserializeObject(json);
			if (plain == null)
				return default(T);

			if (plain is T)
				return (T)plain;

			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
