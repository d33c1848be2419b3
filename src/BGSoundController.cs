using UnityEngine;

/// <summary>
/// The scene's background music: plays bgmName when the scene starts, and again on Play (e.g.
/// when the music is switched back on).
/// </summary>
public class BGSoundController : MonoBehaviour
{
	public string bgmName = SoundNameExtern.MainLobbyBG;

	void Start()
	{
		Play();
	}

	public void Play()
	{
		AudioController.PlayMusic(bgmName);
	}
}
