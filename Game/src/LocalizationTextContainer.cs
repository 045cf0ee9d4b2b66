/*
 * Holds one CSV row's text per locale, using the locale-to-column map. The two-character sequence
 * backslash-n becomes a line break.
 */
using System;
using System.Collections.Generic;

using ReadWriteCsv;
using UnityDebugging;

[Serializable]
public class LocalizationTextContainer
{
	public readonly String textId;
	public readonly Dictionary<String, String> textLocals;

	public LocalizationTextContainer(CsvRow data, Dictionary<String, Int32> locales)
	{
		this.textId = data[0];
		this.textLocals = new Dictionary<String, String>();

		foreach(var kvp in locales)
		{
			try
			{
				this.textLocals.Add(kvp.Key, data[kvp.Value].Replace("\\n", '\n'.ToString()));
			}
			catch(Exception exception)
			{
				// A failing cell, such as a column past the row's end, is logged and that locale
				// is left out.
				Debugging.DebugLogError("LocalizationText", "LocalizationText( data, locales )", this.textId + " " + kvp.Key + " " + kvp.Value, exception.Message);
			}
		}
	}

	public String GetCurrentText()
	{
		return this.textLocals[LocalizationManager.Instance.Locale];
	}
}
