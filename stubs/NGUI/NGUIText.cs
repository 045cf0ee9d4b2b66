// Stand-in for NGUI (NGUIText): reads the markup codes that labels accept ([rrggbb], [-], [b], [i], [u], [s], [sub], [sup], [url=...], [/url]...).
using System.Text;

public static class NGUIText
{
	/// <summary>
	/// When a markup code starts at `index`, moves index past it and returns true.
	/// </summary>
	public static bool ParseSymbol(string text, ref int index)
	{
		if (text == null || index < 0 || index + 2 >= text.Length || text[index] != '[')
		{
			return false;
		}
		int close = text.IndexOf(']', index + 1);
		if (close < 0)
		{
			return false;
		}
		string code = text.Substring(index + 1, close - index - 1);
		if (!IsSymbol(code))
		{
			return false;
		}
		index = close + 1;
		return true;
	}

	private static bool IsSymbol(string code)
	{
		switch (code)
		{
			case "-":
			case "b":
			case "/b":
			case "i":
			case "/i":
			case "u":
			case "/u":
			case "s":
			case "/s":
			case "c":
			case "/c":
			case "sub":
			case "/sub":
			case "sup":
			case "/sup":
			case "/url":
				return true;
		}
		if (code.StartsWith("url="))
		{
			return true;
		}
		if (code.Length == 6 || code.Length == 8)
		{
			return IsHex(code);
		}
		if (code.Length == 2)
		{
			// Alpha code such as [FF].
			return IsHex(code);
		}
		return false;
	}

	private static bool IsHex(string s)
	{
		foreach (char ch in s)
		{
			bool hex = (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F');
			if (!hex)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The text with its markup codes removed.
	/// </summary>
	public static string StripSymbols(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return "";
		}
		StringBuilder sb = new StringBuilder(text.Length);
		int i = 0;
		while (i < text.Length)
		{
			if (ParseSymbol(text, ref i))
			{
				continue;
			}
			sb.Append(text[i]);
			++i;
		}
		return sb.ToString();
	}
}
