// Stand-in for ClockStone Audio Toolkit (AudioObject): the object a sound plays on; holds what it plays, nothing is audible.
using UnityEngine;

/// <summary>
/// One sound started by AudioController: name, category, volume, where, and until when it plays.
/// </summary>
internal sealed class PlayingSound
{
	public PlayingSound(string audioID, string category, float volume, Vector3 position, Transform parent, float endTime, AudioObject owner)
	{
		AudioID = audioID;
		Category = category;
		Volume = volume;
		Position = position;
		Parent = parent;
		EndTime = endTime;
		Owner = owner;
	}

	public string AudioID { get; private set; }

	public string Category { get; private set; }

	public float Volume { get; private set; }

	public Vector3 Position { get; private set; }

	public Transform Parent { get; private set; }

	public float EndTime { get; private set; }

	public AudioObject Owner { get; private set; }

	public bool IsPlayingAt(float time)
	{
		return time < EndTime;
	}

	/// <summary>
	/// Ends the sound at time (now, or later while it fades out); never extends it.
	/// </summary>
	public void StopAt(float time)
	{
		if (time < EndTime)
			EndTime = time;
	}
}

/// <summary>
/// A component a sound plays on (AudioController.PlayAudioItem with an existing audio object).
/// </summary>
public class AudioObject : MonoBehaviour
{
	internal PlayingSound Sound { get; set; }

	/// <summary>
	/// The name of the sound last played on this object, or null.
	/// </summary>
	public string audioID
	{
		get
		{
			return Sound != null ? Sound.AudioID : null;
		}
	}

	public string category
	{
		get
		{
			return Sound != null ? Sound.Category : null;
		}
	}

	public bool IsPlaying()
	{
		return Sound != null && Sound.IsPlayingAt(AudioController.CurrentTime);
	}

	public void Stop()
	{
		if (Sound != null)
			Sound.StopAt(AudioController.CurrentTime);
	}
}
