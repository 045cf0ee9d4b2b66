using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// Boots to the menu as a new start of the program in that data folder.
	/// </summary>
	static string Boot(string dataFolder = null)
	{
		dataFolder = GameRun.StartInMenu(dataFolder);
		GameRun.Frames(2);
		return dataFolder;
	}

	/// <summary>
	/// Opens the settings panel as the menu does once the other panels are hidden (UIMenuManager.ShowPanel).
	/// The map's settings button gets there through UIMenuManager.TurnOffAll, which still stops at the shop panel's
	/// Hide while the menu holds no heroes.
	/// </summary>
	static SettingsPanelControl OpenSettings()
	{
		SettingsPanelControl panel = (SettingsPanelControl)Object.FindObjectOfType<MenuPanels>().GameSettingsPanel;
		panel.Show();
		Assert.True(GameRun.Until(() => panel.IsShow, 30));
		return panel;
	}

	static string Text(string name)
	{
		return GameRun.Active(name).GetComponent<UILabel>().text;
	}

	[Fact]
	public void VolumeButtonMutesTheGameAndTheProfileKeepsIt()
	{
		string data = Boot();
		OpenSettings();
		Assert.Equal(1f, AudioManager.GetVolume(SoundCategories.Global));
		Assert.NotNull(GameRun.Active("volumeOnSprt"));

		Assert.True(GameRun.Click("volumeBtn"));
		Assert.Equal(0.001f, AudioManager.GetVolume(SoundCategories.Global));
		Assert.Equal(0.001f, AudioController.GetGlobalVolume());
		Assert.NotNull(GameRun.Active("volumeOffSprt"));
		Assert.Null(GameRun.Active("volumeOnSprt"));
		StandInPlayer.Quit();

		Boot(data);
		Assert.Equal(0.001f, AudioManager.GetVolume(SoundCategories.Global));
		Assert.True(GameRun.Until(() => AudioController.GetGlobalVolume() == 0.001f, 60));
		OpenSettings();
		Assert.NotNull(GameRun.Active("volumeOffSprt"));
		Assert.True(GameRun.Click("volumeBtn"));
		Assert.Equal(1f, AudioController.GetGlobalVolume());
	}

	[Fact]
	public void ChosenLanguageRelabelsThePanelAndIsKeptAfterARestart()
	{
		string data = Boot();
		OpenSettings();
		Assert.Equal("Settings", Text("title"));
		Assert.Equal("English", Text("currentValueLbl"));
		Assert.Equal("Log in", Text("fbTitle"));

		Assert.True(GameRun.Click("popup"));
		Assert.Equal("Russian", GameRun.Active("PopupItem(Clone)").GetComponentInChildren<UILabel>().text);
		Assert.True(GameRun.Click("PopupItem(Clone)"));
		Assert.Equal("RU", LocalizationManager.Instance.Locale);
		Assert.Equal("Настройки", Text("title"));
		Assert.Equal("Звук", Text("soundTitle"));
		Assert.Equal("Войти", Text("fbTitle"));
		StandInPlayer.Quit();

		Boot(data);
		OpenSettings();
		Assert.Equal("Настройки", Text("title"));
		Assert.Equal("Русский", Text("currentValueLbl"));
	}

	[Fact]
	public void KeysAndLanguagesTheTableLacksFallBack()
	{
		Boot();
		Assert.Equal("[not_find] MS_Settings_missing", "MS_Settings_missing".Localized());
		Assert.Equal("[null/empty]", string.Empty.Localized());
		// A number that is not a key names a row of the table (1-based): the second row is Russian's name.
		Assert.Equal("Russian", LocalizationManager.GetText(2));

		// A stored language the game doesn't know reads the English column.
		LocalizationManager.Instance.SelectLanguage("MS_Settings_Languages_klingon");
		Assert.Equal("EN", LocalizationManager.Instance.Locale);
		Assert.Equal("Settings", "MS_Settings_title".Localized());
	}
}
