// Stand-in for the audio toolkit's AudioController, AudioObject and AudioCategory: no sound device;
// it keeps which sounds and which music are playing, whether music is on, and the category volumes.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays sounds by their audio ID. A sound stays playing until it is stopped (there are no clip
/// lengths here); one music track plays at a time, and none while music is disabled.
/// </summary>
public class AudioController : MonoBehaviour
{
	static List<AudioObject> playing = new List<AudioObject>();
	static AudioObject currentMusic;
	static bool musicEnabled = true;
	static Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();

	public static AudioObject PlayEx(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
	{
		AudioObject audio = new AudioObject(audioID);
		playing.Add(audio);
		return audio;
	}

	/// <summary>Stops the current music and plays this one; returns null while music is disabled.</summary>
	public static AudioObject PlayMusic(string audioID, float volume = 1f)
	{
		if (!musicEnabled)
			return null;
		if (currentMusic != null)
			playing.Remove(currentMusic);
		currentMusic = PlayEx(audioID, volume);
		return currentMusic;
	}

	/// <summary>Stops every playing sound with this ID; false when none was playing.</summary>
	public static bool Stop(string audioID)
	{
		if (currentMusic != null && currentMusic.audioID == audioID)
			currentMusic = null;
		return playing.RemoveAll(a => a.audioID == audioID) > 0;
	}

	public static void StopAll()
	{
		playing.Clear();
		currentMusic = null;
	}

	public static bool IsPlaying(string audioID)
	{
		return playing.Exists(a => a.audioID == audioID);
	}

	/// <summary>Turning music off stops the current music.</summary>
	public static void EnableMusic(bool enabled)
	{
		musicEnabled = enabled;
		if (!enabled && currentMusic != null)
			Stop(currentMusic.audioID);
	}

	public static bool IsMusicEnabled()
	{
		return musicEnabled;
	}

	/// <summary>The named category ("BG", "SFX" ...), made at volume 1 on first use.</summary>
	public static AudioCategory GetCategory(string name)
	{
		AudioCategory category;
		if (!categories.TryGetValue(name, out category))
		{
			category = new AudioCategory();
			categories[name] = category;
		}
		return category;
	}

	/// <summary>The music playing now, or null.</summary>
	public static AudioObject GetCurrentMusic()
	{
		return currentMusic;
	}
}

/// <summary>
/// One playing sound, known by its audio ID.
/// </summary>
public class AudioObject
{
	public string audioID;

	public AudioObject(string audioID)
	{
		this.audioID = audioID;
	}
}

/// <summary>
/// A group of sounds sharing one volume.
/// </summary>
public class AudioCategory
{
	public float Volume = 1f;
}
