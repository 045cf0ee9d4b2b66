/*
 * Keeps one audio object alive across scenes and drives music, volume and sound playback through
 * AudioController, storing volumes through PlayersManager. After each level load, gameplay scenes
 * hook hero events so that this listener turns off when a hero spawns or respawns and back on when
 * a hero is killed. Menu, demonstration and tutorial scenes force the listener on. Music then
 * restarts. The static helpers map the game's enums to AudioController item and category names,
 * and unmapped values fall back to a fixed name.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Audio manager.
///
/// NOT MODIFY THIS FILE!!!
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
	[SerializeField] private AudioListener listener;

	#region internal methods
	
	protected override void Awake ()
	{
		base.Awake();	
		// Surviving scene loads lets OnLevelWasLoaded run for every new scene and keeps the
		// listener and its hero subscriptions in one place.
		DontDestroyOnLoad(gameObject);
	}

	protected override void OnDestroy ()
	{
		// The HeroManager events are static, so they would keep calling into this destroyed object
		// unless they are detached here.
		HeroManager.OnHeroSpawned -= TurnOffListener;
		HeroManager.OnHeroRespawned -= TurnOffListener;
		HeroManager.OnHeroKilled -= TurnOnListener;
		base.OnDestroy();
	}

	private void OnLevelWasLoaded (int level)
	{
		if (LoadingLevelManager.CurrentScene != Scenes.Menu &&
			LoadingLevelManager.CurrentScene != Scenes.Demostration &&
			LoadingLevelManager.CurrentScene != Scenes.Tutorial) {
			
			// Removing before adding keeps exactly one subscription per event however many
			// gameplay levels are loaded, so each event toggles the listener once.
			HeroManager.OnHeroSpawned -= TurnOffListener;
			HeroManager.OnHeroSpawned += TurnOffListener;
			
			HeroManager.OnHeroRespawned -= TurnOffListener;
			HeroManager.OnHeroRespawned += TurnOffListener;
			
			HeroManager.OnHeroKilled -= TurnOnListener;
			HeroManager.OnHeroKilled += TurnOnListener;
		} else {
			TurnOnListener(null);
		}

		InitMusic();
	}

	private void Start ()
	{
		// The string overload finds the coroutine by method name, so renaming DeferredInitMusic
		// would stop it from being found. Music first starts half a second after Start.
		StartCoroutine("DeferredInitMusic", 0.5f);
	}
	
	/// <summary>
	/// Pausing stops every sound. Resuming calls InitMusic, which reapplies the stored global
	/// volume and restarts music for the current scene.
	/// </summary>
	private void OnApplicationPause (bool state)
	{
		if (state) {
			AudioController.StopAll();
		} else {
			InitMusic();
		}
	}

	private static void InitMusic ()
	{
		// The demonstration scene gets no music and no volume setup.
		if (LoadingLevelManager.CurrentScene == Scenes.Demostration) {
			return;
		}

		InitVolume();

		// The menu plays the Frontend music. Every other scene reaching this point plays Ambient
		// plus the music playlist.
		if (LoadingLevelManager.CurrentScene == Scenes.Menu) {
			AudioController.PlayMusic("Frontend");
		} else {
			AudioController.Play("Ambient");
			AudioController.PlayMusicPlaylist();
		}
	}

	private IEnumerator DeferredInitMusic (float delay)
	{
		yield return new WaitForSeconds(delay);
		InitMusic();
	}

	private void TurnOnListener (Hero person)
	{
		listener.enabled = true;
	}

	private void TurnOffListener (Hero person)
	{
		listener.enabled = false;
	}

	private static void InitVolume ()
	{
		// The master volume is read from storage under the category name that GetCategory returns
		// for Global.
		var masterVolume = PlayersManager.Instance.GetVolume(GetCategory(SoundCategories.Global));
		AudioController.SetGlobalVolume(masterVolume);
	}

	#endregion

	#region public methods

	public static void SetGlobalVolume (SoundCategories category, float value)
	{
		// The value is clamped to the range 0.001 to 1 before it is stored and applied. For
		// example, 1.5 becomes 1, and 0 or -2 becomes 0.001.
		value = Mathf.Max(0.001f, Mathf.Min(value, 1f));
		
		var categoryStr = GetCategory(category);
		PlayersManager.Instance.SetVolume(categoryStr, value);
		
		// Global sets the master volume, while every other category sets only its own category
		// volume.
		if (category == SoundCategories.Global) {
			AudioController.SetGlobalVolume(value);
		} else {
			AudioController.SetCategoryVolume(categoryStr, value);
		}
	}

	/// <summary>
	/// Changes the playing volume of one category without storing it. ResetTmpVolume restores that
	/// category from the stored value.
	/// </summary>
	public static void SetTmpVolume (SoundCategories category, float value)
	{
		AudioController.SetCategoryVolume(GetCategory(category), value);
	}

	public static void ResetTmpVolume (SoundCategories category)
	{
		AudioController.SetCategoryVolume(GetCategory(category), PlayersManager.Instance.GetVolume(GetCategory(category)));
	}

	public static void ResetAllTmpVolume ()
	{
		// This reapplies only the stored global volume. Category volumes set through SetTmpVolume
		// keep their values.
		InitVolume();
	}

	public static float GetVolume (SoundCategories category)
	{
		return PlayersManager.Instance.GetVolume(GetCategory(category));
	}

	public static void PlayEnvironment (EnvironmentSounds sound, Transform parentTransform, AudioObject audioObj)
	{
		// The item is played at the parent's position, attached to the parent, at the current
		// Ambient category volume, and the caller's AudioObject is passed through.
		SingletonMonoBehaviour<AudioController>.Instance.PlayAudioItem(AudioController.GetAudioItem(GetEnvironmentSoundName(sound)),
				AudioController.GetCategoryVolume("Ambient"), parentTransform.position, parentTransform, 0, 0, false, audioObj);
	}

	public static void PlayGUIsound (GuiSounds sound)
	{
		AudioController.Play(GetGuiSoundName(sound));
	}

	public static void PlayInventorySound (InventoryType type)
	{
		// Books, Scrolls and any unlisted inventory type play no sound.
		switch (type) {
			case InventoryType.Armors:
				PlayGUIsound(GuiSounds.InventoryArmor);
				break;
			case InventoryType.Books:
				break;
			case InventoryType.Bottles:
				PlayGUIsound(GuiSounds.Potion);
				break;
			case InventoryType.Clothes:
				PlayGUIsound(GuiSounds.InventoryClothes);
				break;
			case InventoryType.Jewels:
				PlayGUIsound(GuiSounds.InventoryDecoration);
				break;
			case InventoryType.Scrolls:
				break;
			case InventoryType.Shoes:
				PlayGUIsound(GuiSounds.InventoryShoes);
				break;
			case InventoryType.Weapons:
				PlayGUIsound(GuiSounds.InventoryWeapon);
				break;
		}
	}

	public static void PlayMusic (Musics music)
	{
		// Playlist starts the playlist. Any other value is resolved through GetMusicName, where
		// everything except Defeat plays Victory.
		if (music == Musics.Playlist) {
			AudioController.PlayMusicPlaylist();
		} else {
			AudioController.Play(GetMusicName(music));
		}
	}

	public static void StopMusic ()
	{
		AudioController.StopMusic();
	}
	
	public static void StopCategory (SoundCategories category, float fadeOutLength = 1f)
	{
		AudioController.StopCategory(GetCategory(category), fadeOutLength);	
	}

	public static bool IsPlaying (string sound)
	{
		return AudioController.IsPlaying(sound);
	}

	public static bool Play (string sound)
	{
		return AudioController.Play(sound);
	}

	public static bool Play (string sound, Transform parentObj)
	{
		return AudioController.Play(sound, parentObj);
	}

	public static bool Play (string sound, Vector3 position, Transform parentObj = null)
	{
		return AudioController.Play(sound, position, parentObj);
	}

	public static bool Stop (string sound)
	{
		return AudioController.Stop(sound);
	}
	
	private static string GetEnvironmentSoundName (EnvironmentSounds sound)
	{
		switch (sound) {
			case EnvironmentSounds.LevitationStone:
				return "LevitationStone";
			case EnvironmentSounds.FireTorch:
				return "FireTorch";
			case EnvironmentSounds.Crickets:
				return "Crickets";
			case EnvironmentSounds.Portal:
				return "Portal";
			default:
				// An unlisted environment sound plays Crickets.
				return "Crickets";
		}
	}
	
	private static string GetGuiSoundName (GuiSounds sound)
	{
		switch (sound) {
			case GuiSounds.Click:
				return "Click";
			case GuiSounds.ClickBackward:
				return "Click_Backward";
			case GuiSounds.ClickWhoosh:
				return "Click_Whoosh";
			case GuiSounds.OpenBag:
				return "Open_Bag";
			case GuiSounds.CloseBag:
				return "Close_Bag";
			case GuiSounds.Rune:
				return "Rune";
			case GuiSounds.Start:
				return "Start";
			case GuiSounds.InventoryArmor:
				return "Inventory_Armor";
			case GuiSounds.InventoryClothes:
				return "Inventory_Clothes";
			case GuiSounds.InventoryDecoration:
				return "Inventory_Decoration";
			case GuiSounds.InventoryShoes:
				return "Inventory_Shoes";
			case GuiSounds.InventoryWeapon:
				return "Inventory_Weapon";
			case GuiSounds.Gold:
				return "Gold";
			case GuiSounds.GoldSell:
				return "Gold_Sell";
			case GuiSounds.Enter:
				return "Enter";
			case GuiSounds.HeroDie:
				return "HeroeDie";
			case GuiSounds.WaveOver:
				return "WaveOver";
			case GuiSounds.Upgrade:
				return "Upgrade";
			case GuiSounds.Potion:
				return "Potion";
			case GuiSounds.OpenChest:
				return "Chest_Open";
			case GuiSounds.ChoiceBooster:
				return "Booster_choice";
			case GuiSounds.MenuError:
				return "Menu_error";
			case GuiSounds.CompleteQuest:
				return "Quest_complete";
			default:
				// An unlisted GUI sound plays Click.
				return "Click";
		}
	}
	
	private static string GetMusicName (Musics music)
	{
		switch (music) {
			case Musics.Defeat:
				return "Defeat";
			case Musics.Victory:
				return "Victory";
		}

		return "Victory";
	}

	private static string GetCategory (SoundCategories category)
	{
		switch (category) {
			case SoundCategories.Music:
				return "Music";
			case SoundCategories.SFX:
				return "SFX";
			case SoundCategories.Ambient:
				return "Ambient";
			case SoundCategories.Global:
				return "Global";
			default:
				// An unlisted category is treated as Global.
				return "Global";
		}
	}

	#endregion
}
