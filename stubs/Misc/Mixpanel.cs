// Stand-in for the Mixpanel analytics plug-in (Mixpanel.SendEvent, Mixpanel.SetToProfile): writes what it is given to the console; nothing is sent.
using System;
using System.Collections.Generic;
using System.Text;

public static class Mixpanel
{
	public static void SendEvent(string eventName, Dictionary<string, object> properties)
	{
		Console.WriteLine("Mixpanel event: " + eventName + Describe(properties));
	}

	public static void SetToProfile(Dictionary<string, object> properties)
	{
		Console.WriteLine("Mixpanel profile:" + Describe(properties));
	}

	private static string Describe(Dictionary<string, object> properties)
	{
		if (properties == null || properties.Count == 0)
			return string.Empty;

		var text = new StringBuilder();
		foreach (var pair in properties)
		{
			text.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
		}
		return text.ToString();
	}
}
