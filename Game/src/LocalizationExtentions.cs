/*
 * Extension methods that turn a string key, a hero type or a character class into text from
 * LocalizationManager.
 */
using System;

public static class LocalizationExtentions
{
	/// <summary>
	/// The string itself is the key; lookup follows the rules of LocalizationManager.GetText.
	/// </summary>
	public static String Localized(this String self)
	{
		return LocalizationManager.GetText(self);
	}

	/// <summary>
	/// Maps each hero type to its name key. Any value not listed falls back to the Lion name key.
	/// </summary>
	public static String Localized(this HeroType self)
	{
		String localizationKey = String.Empty;

		switch(self)
		{
			case HeroType.Lion:
				localizationKey = "MS_Heroes_Lion_name";
				break;
			case HeroType.Bear:
				localizationKey = "MS_Heroes_Bear_name";
				break;
			case HeroType.Crow:
				localizationKey = "MS_Heroes_Crow_name";
				break;
			case HeroType.Fox:
				localizationKey = "MS_Heroes_Fox_name";
				break;
			case HeroType.Hawk:
				localizationKey = "MS_Heroes_Hawk_name";
				break;
			case HeroType.Salamander:
				localizationKey = "MS_Heroes_Salamander_name";
				break;
			case HeroType.Snake:
				localizationKey = "MS_Heroes_Snake_name";
				break;
			case HeroType.Spider:
				localizationKey = "MS_Heroes_Spider_name";
				break;
			default:
				localizationKey = "MS_Heroes_Lion_name";
				break;
		}

		return LocalizationManager.GetText(localizationKey);
	}

	/// <summary>
	/// Same mapping for classes: values other than the four listed use the mage key.
	/// </summary>
	public static String Localized(this CharacterClassEnum self)
	{
		String localizationKey = String.Empty;

		switch(self)
		{
			case CharacterClassEnum.Mage:
				localizationKey = "MS_Heroes_Class_mage";
				break;
			case CharacterClassEnum.Range:
				localizationKey = "MS_Heroes_Class_range";
				break;
			case CharacterClassEnum.Rogue:
				localizationKey = "MS_Heroes_Class_rogue";
				break;
			case CharacterClassEnum.Warrior:
				localizationKey = "MS_Heroes_Class_warrior";
				break;
			default:
				localizationKey = "MS_Heroes_Class_mage";
				break;
		}

		return LocalizationManager.GetText(localizationKey);
	}
}
