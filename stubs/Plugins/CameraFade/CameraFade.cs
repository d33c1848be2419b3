// Stand-in for the CameraFade script: a full-screen colour overlay that fades over game time and
// calls back when the fade ends. Nothing is drawn here, so only the fade's timing is kept.
using System;
using UnityEngine;

/// <summary>
/// Lives on its own "CameraFade" object, made on first use; a new fade replaces the one running.
/// </summary>
public class CameraFade : MonoBehaviour
{
	static CameraFade instance;

	float duration;
	float delay;
	float elapsed;
	bool fading;
	Action onFadeFinish;
	bool destroyOnFinish;

	/// <summary>Fades, then calls OnFadeFinish.</summary>
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action OnFadeFinish)
	{
		Begin(fadeDuration, fadeDelay).onFadeFinish = OnFadeFinish;
	}

	/// <summary>Fades with no callback; when isDestroyOnFinish the overlay object goes once the fade ends.</summary>
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, bool isDestroyOnFinish)
	{
		Begin(fadeDuration, fadeDelay).destroyOnFinish = isDestroyOnFinish;
	}

	static CameraFade Begin(float fadeDuration, float fadeDelay)
	{
		if (instance == null)
			instance = new GameObject("CameraFade").AddComponent<CameraFade>();
		instance.duration = fadeDuration;
		instance.delay = fadeDelay;
		instance.elapsed = 0f;
		instance.fading = true;
		instance.onFadeFinish = null;
		instance.destroyOnFinish = false;
		return instance;
	}

	void Update()
	{
		if (!fading)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (duration > 0f && (elapsed - delay) / duration < 1f)
			return;

		fading = false;
		if (destroyOnFinish)
		{
			instance = null;
			Destroy(gameObject);
		}
		if (onFadeFinish != null)
			onFadeFinish();
	}
}
