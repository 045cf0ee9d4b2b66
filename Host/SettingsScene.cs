using UnityEngine;
using static Host.SceneParts;

namespace Host
{
	/// <summary>
	/// The settings panel as the menu scene file holds it: the menu layouts' gameSettingsPanel is a SettingsPanelControl
	/// with its Facebook title keys, its language popup (whose item is a prefab with a button) and its localized captions.
	/// </summary>
	public static class SettingsScene
	{
		public const string LoginKey = "MS_Settings_FB_login";
		public const string LogoutKey = "MS_Settings_FB_logout";

		/// <summary>
		/// The panel's captions: child name and the localization key its UILabelLocalization shows.
		/// </summary>
		public static readonly string[,] Captions =
		{
			{ "title", "MS_Settings_title" },
			{ "soundTitle", "MS_Settings_sound" },
			{ "languageTitle", "MS_Settings_language" }
		};

		/// <summary>
		/// The settings panel for a menu layout's gameSettingsPanel field; null for every other field.
		/// </summary>
		public static Component Make(SceneFiller filler, Component owner, string field, int depth)
		{
			if (!(owner is MenuPanels) || field != "gameSettingsPanel")
				return null;

			GameObject go = Child(owner.gameObject, field);
			SettingsPanelControl panel = (SettingsPanelControl)SceneFiller.Add(go, typeof(SettingsPanelControl));
			Set(panel, "fbLoginKey", LoginKey);
			Set(panel, "fbLogoutKey", LogoutKey);

			Popup popup = Child(go, "popup").AddComponent<Popup>();
			Set(popup, "itemTemplate", ItemTemplate(filler));
			Set(panel, "popup", popup);
			filler.Fill(popup, depth + 2);
			filler.Fill(panel, depth + 1);

			for (int i = 0; i < Captions.GetLength(0); i++)
			{
				GameObject caption = Child(go, Captions[i, 0]);
				caption.AddComponent<UILabel>();
				Set(caption.AddComponent<UILabelLocalization>(), "key", Captions[i, 1]);
			}
			return panel;
		}

		/// <summary>
		/// The language popup's item: a prefab with its button, label and highlight.
		/// </summary>
		static PopupItem ItemTemplate(SceneFiller filler)
		{
			GameObject prefab = StandInPlayer.CreatePrefab("PopupItem");
			prefab.AddComponent<UIButton>();
			PopupItem item = prefab.AddComponent<PopupItem>();
			Set(item, "height", 40);
			filler.Fill(item, 0);
			return item;
		}

	}
}
