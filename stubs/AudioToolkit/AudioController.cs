// Stand-in for ClockStone Audio Toolkit (AudioController, AudioItem): keeps category and global volumes and what is playing; nothing is audible.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An audio item as configured in the controller. Without the configured clips the stand-in knows
/// each item by name only: its category follows from the callers (music, ambient, else SFX), music
/// and ambient items loop, and other items play for DefaultClipLength seconds.
/// </summary>
public class AudioItem
{
	public const float DefaultClipLength = 1f;

	public AudioItem(string name, string category, bool loop, float clipLength)
	{
		this.Name = name;
		this.Category = category;
		this.Loop = loop;
		this.ClipLength = clipLength;
	}

	public string Name { get; private set; }

	public string Category { get; private set; }

	public bool Loop { get; private set; }

	public float ClipLength { get; private set; }
}

/// <summary>
/// Static audio API. Time is measured with Time.realtimeSinceStartup (sounds play on while the game is paused).
/// </summary>
public class AudioController : MonoBehaviour
{
	public const string MusicCategory = "Music";
	public const string AmbientCategory = "Ambient";
	public const string SfxCategory = "SFX";
	public const string DefaultPlaylist = "Default";

	/// <summary>
	/// Items whose category the callers imply: the music the game starts and the ambient/environment loops.
	/// </summary>
	private static readonly Dictionary<string, string> knownCategories = new Dictionary<string, string>
	{
		{ "Frontend", MusicCategory },
		{ "Victory", MusicCategory },
		{ "Defeat", MusicCategory },
		{ "Ambient", AmbientCategory },
		{ "Crickets", AmbientCategory },
		{ "FireTorch", AmbientCategory },
		{ "LevitationStone", AmbientCategory },
		{ "Portal", AmbientCategory },
	};

	private static readonly Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();

	private static readonly Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

	private static readonly List<PlayingSound> playing = new List<PlayingSound>();

	private static float globalVolume = 1f;

	private static PlayingSound currentMusic;

	/// <summary>
	/// Tracks of the default playlist, as set in the inspector of the scene's controller.
	/// </summary>
	[SerializeField]
	private string[] musicPlaylist = new string[0];

	private static AudioController current;

	private void Awake()
	{
		current = this;
	}

	private void OnDestroy()
	{
		if (current == this)
			current = null;
	}

	private static float Now
	{
		get
		{
			return Time.realtimeSinceStartup;
		}
	}

	public static AudioItem GetAudioItem(string audioID)
	{
		if (string.IsNullOrEmpty(audioID))
			return null;

		AudioItem item;
		if (!items.TryGetValue(audioID, out item))
		{
			string category;
			if (!knownCategories.TryGetValue(audioID, out category))
				category = SfxCategory;

			bool loop = category == MusicCategory || category == AmbientCategory;
			item = new AudioItem(audioID, category, loop, AudioItem.DefaultClipLength);
			items.Add(audioID, item);
		}
		return item;
	}

	public static float GetGlobalVolume()
	{
		return globalVolume;
	}

	public static void SetGlobalVolume(float volume)
	{
		globalVolume = Mathf.Clamp01(volume);
	}

	public static float GetCategoryVolume(string category)
	{
		float volume;
		return category != null && categoryVolumes.TryGetValue(category, out volume) ? volume : 1f;
	}

	public static void SetCategoryVolume(string category, float volume)
	{
		if (category == null)
			return;

		categoryVolumes[category] = Mathf.Clamp01(volume);
	}

	public static bool Play(string audioID)
	{
		return Start(GetAudioItem(audioID), 1f, Vector3.zero, null, null) != null;
	}

	public static bool Play(string audioID, Transform parentObj)
	{
		return Start(GetAudioItem(audioID), 1f, parentObj != null ? parentObj.position : Vector3.zero, parentObj, null) != null;
	}

	public static bool Play(string audioID, Vector3 worldPosition, Transform parentObj = null)
	{
		return Start(GetAudioItem(audioID), 1f, worldPosition, parentObj, null) != null;
	}

	/// <summary>
	/// Plays item; when useExistingAudioObj is given, that object carries the sound and is returned, else null is returned.
	/// </summary>
	public AudioObject PlayAudioItem(AudioItem item, float volume, Vector3 worldPosition, Transform parentObj, float delay, float startTime, bool playWithoutAudioObject, AudioObject useExistingAudioObj)
	{
		var sound = Start(item, volume, worldPosition, parentObj, useExistingAudioObj, delay, startTime);
		return sound != null ? sound.Owner : null;
	}

	/// <summary>
	/// Stops the current music and plays audioID as music.
	/// </summary>
	public static bool PlayMusic(string audioID)
	{
		StopMusicOnly();
		currentMusic = Start(GetAudioItem(audioID), 1f, Vector3.zero, null, null);
		return currentMusic != null;
	}

	/// <summary>
	/// Plays the controller's playlist from its first track; with no tracks set, no music sounds.
	/// </summary>
	public static bool PlayMusicPlaylist(string playlistName = DefaultPlaylist)
	{
		StopMusicOnly();

		var tracks = current != null ? current.musicPlaylist : null;
		if (tracks == null || tracks.Length == 0)
			return false;

		currentMusic = Start(GetAudioItem(tracks[0]), 1f, Vector3.zero, null, null);
		return currentMusic != null;
	}

	public static void StopMusic()
	{
		StopMusicOnly();
	}

	public static bool IsPlaying(string audioID)
	{
		Refresh();
		return playing.Exists(o => o.AudioID == audioID);
	}

	/// <summary>
	/// Stops every sound of audioID; false if none was playing.
	/// </summary>
	public static bool Stop(string audioID)
	{
		Refresh();
		var found = playing.FindAll(o => o.AudioID == audioID);
		foreach (var sound in found)
		{
			sound.StopAt(Now);
		}
		return found.Count > 0;
	}

	public static void StopAll()
	{
		foreach (var sound in playing.ToArray())
		{
			sound.StopAt(Now);
		}
		Refresh();
	}

	/// <summary>
	/// Fades out the category's sounds: they count as playing for fadeOutLength more seconds.
	/// </summary>
	public static void StopCategory(string category, float fadeOutLength = 0f)
	{
		Refresh();
		foreach (var sound in playing)
		{
			if (sound.Category == category)
				sound.StopAt(Now + Mathf.Max(0f, fadeOutLength));
		}
	}

	private static PlayingSound Start(AudioItem item, float volume, Vector3 worldPosition, Transform parentObj, AudioObject owner, float delay = 0f, float startTime = 0f)
	{
		if (item == null)
			return null;

		Refresh();
		float begin = Now + Mathf.Max(0f, delay);
		float end = item.Loop ? float.PositiveInfinity : begin + Mathf.Max(0f, item.ClipLength - startTime);
		var sound = new PlayingSound(item.Name, item.Category, volume, worldPosition, parentObj, end, owner);

		if (owner != null)
		{
			// An audio object carries one sound at a time.
			if (owner.Sound != null)
				owner.Sound.StopAt(Now);
			owner.Sound = sound;
		}

		playing.Add(sound);
		return sound;
	}

	private static void StopMusicOnly()
	{
		if (currentMusic != null)
			currentMusic.StopAt(Now);
		currentMusic = null;
	}

	/// <summary>
	/// Drops sounds that have ended or been stopped.
	/// </summary>
	private static void Refresh()
	{
		float now = Now;
		playing.RemoveAll(o => !o.IsPlayingAt(now));
		if (currentMusic != null && !currentMusic.IsPlayingAt(now))
			currentMusic = null;
	}

	internal static float CurrentTime
	{
		get
		{
			return Now;
		}
	}
}
