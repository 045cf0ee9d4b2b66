// Stand-in for the Facebook SDK's MiniJSON (Facebook.MiniJSON.Json): JSON to Dictionary<string, object>/List<object>/string/long/double/bool and back, through Newtonsoft.Json.
using StandIns;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Null for null or malformed text.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;

			try
			{
				return PlainJson.Parse(json);
			}
			catch (Newtonsoft.Json.JsonException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return PlainJson.Write(obj);
		}
	}
}
