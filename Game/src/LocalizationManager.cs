/*
 * Lazily created singleton that loads localization text from a CSV and answers lookups by key for
 * the current locale. The constructor reads the header row into a map from locale code to column,
 * then stores every later row under its first cell. The locale comes from the player's saved
 * language, which defaults to the system language, and maps to RU or EN. SelectLanguage saves a
 * new language and raises OnLocalChanged so listeners can refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;

using ReadWriteCsv;

using UnityDebugging;

using Object = UnityEngine.Object;

public class LocalizationManager
{
	public static event Action OnLocalChanged = null;

	public static String priceSubgroupPrefix = "store_subgroup_";

	private Dictionary<String, LocalizationTextContainer> localizationDictionary;
	private Dictionary<String, Int32> localesList;

	private List<String> languages;

	private static LocalizationManager instance = null;

	private LocalizationManager()
	{
		this.LoadLocalization();
	}

	public static String LaboratoryLocalizationKey
	{
		get
		{
			return "LS_gameP_laboratory";
		}
	}

	public static String StoreLocalizationKey
	{
		get
		{
			return "LS_gameP_store";
		}
	}

	public static String LibraryLocalizationKey
	{
		get
		{
			return "LS_gameP_library";
		}
	}

	/// <summary>
	/// Converts the number to text, which getText treats first as a key and then as a 1-based
	/// position.
	/// </summary>
	public static String GetText(Int32 id)
	{
		return LocalizationManager.GetText(id.ToString());
	}

	public static String GetText(String id)
	{
		return LocalizationManager.Instance.getText(id);
	}

	public static LocalizationManager Instance
	{
		get
		{
			// Created on first access; the constructor loads the CSV immediately.
			return LocalizationManager.instance ?? (LocalizationManager.instance = new LocalizationManager());
		}
	}

	public static void DisposeStatic()
	{
		OnLocalChanged = null;
	}

	public List<String> Languages
	{
		get
		{
			if(this.languages == null || this.languages.Count == 0)
			{
				this.languages = new List<String>();
				this.languages.Add("MS_Settings_Languages_english");
				this.languages.Add("MS_Settings_Languages_russian");
			}

			return this.languages;
		}
	}

	public String Locale
	{
		get
		{
			return this.GetLanguageKey(this.LocaleValue);
		}
	}

	public String LocaleValue
	{
		get
		{
			return PlayersManager.GetLanguage(this.GetDefaultLanguage());
		}
	}

	public void LoadLocalization()
	{
		using(MemoryStream dataStream = new MemoryStream(PreloadCSVConfigsManager.LoadCsvFile("Localization")))
		{
			using(CsvFileReader reader = new CsvFileReader(dataStream))
			{
				CsvRow row = new CsvRow();

				if(reader.ReadRow(row))
					this.CreateLocalesList(row);

				this.localizationDictionary = new Dictionary<String, LocalizationTextContainer>();

				while(reader.ReadRow(row))
				{
					// Duplicate keys are logged, and the first row for the key is kept.
					if(this.localizationDictionary.ContainsKey(row[0]))
						Debugging.DebugLogError("LocalizationManager", "LoadLocalization()", "Doublicate localization key:", row[0]);
					else
						this.localizationDictionary.Add(row[0], new LocalizationTextContainer(row, this.localesList));
				}
			}
		}

		// Newly fetched data is only saved; the dictionary already built here is left unchanged.
		LoadFromWWWManager.LoadDataRequest("Localization", (data) =>
		{
			PreloadCSVConfigsManager.SaveCsvFile("Localization", data);
		});
	}

	public void SelectLanguage(String language)
	{
		PlayersManager.SetLanguage(language);

		if(LocalizationManager.OnLocalChanged != null)
			LocalizationManager.OnLocalChanged();
	}

	private String GetDefaultLanguage()
	{
		switch(UnityEngine.Application.systemLanguage)
		{
			case UnityEngine.SystemLanguage.Russian:
				return "MS_Settings_Languages_russian";

			case UnityEngine.SystemLanguage.English:
				return "MS_Settings_Languages_english";
			
			default:
				return "MS_Settings_Languages_english";
		}
	}

	private String GetLanguageKey(String language)
	{
		switch(language)
		{
			case "MS_Settings_Languages_russian":
				return "RU";

			case "MS_Settings_Languages_english":
				return "EN";
			
			default:
				return "EN";
		}
	}

	private void CreateLocalesList(CsvRow stringList)
	{
		this.localesList = new Dictionary<String, Int32>();

		// Columns 0 and 1 are not locales: a header [A, B, EN, RU] gives {EN: 2, RU: 3}.
		for(Int32 i = 2; i < stringList.Count; i++)
			this.localesList.Add(stringList[i], i);
	}

	protected String getText(String id)
	{
		if(id.IsNullOrEmpty())
			return "[null/empty]";

		if(this.localizationDictionary == null)
			this.LoadLocalization();

		if(this.localizationDictionary.ContainsKey(id))
		{
			return this.localizationDictionary[id].textLocals[this.Locale];
		}
		else
		{
			Int32 index = 0;

			// A numeric id that is not a key is read as a 1-based position in the dictionary's
			// enumeration: id 3 returns the third entry's text.
			if(Int32.TryParse(id, out index))
			{
				Int32 i = 1;

				foreach(var kvp in this.localizationDictionary)
				{
					if(i++ == index)
						return kvp.Value.textLocals[this.Locale];
				}
			}

			// Unknown ids come back as a visible marker followed by the id instead of throwing.
			return "[not_find] " + id;
		}
	}
}
