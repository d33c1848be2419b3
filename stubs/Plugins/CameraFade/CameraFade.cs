// Stand-in for the CameraFade script: a full-screen colour overlay whose alpha fades over game time
// (nothing is drawn here) and that calls back when the fade ends.
using System;
using UnityEngine;

/// <summary>
/// Lives on its own "CameraFade" object, made on first use. A fade in goes from the colour to clear,
/// a fade out from clear to the colour; a new fade replaces the one running.
/// </summary>
public class CameraFade : MonoBehaviour
{
	static CameraFade instance;

	Color overlay;
	float fromAlpha;
	float toAlpha;
	float duration;
	float delay;
	float elapsed;
	bool fading;
	Action onFadeFinish;
	bool destroyOnFinish;

	/// <summary>Fades, then calls OnFadeFinish; the overlay stays at its end colour.</summary>
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, Action OnFadeFinish)
	{
		Begin(newScreenOverlayColor, isFadeIn, fadeDuration, fadeDelay).onFadeFinish = OnFadeFinish;
	}

	/// <summary>Fades with no callback; when isDestroyOnFinish the overlay object goes once the fade ends.</summary>
	public static void StartAlphaFade(Color newScreenOverlayColor, bool isFadeIn, float fadeDuration, float fadeDelay, bool isDestroyOnFinish)
	{
		Begin(newScreenOverlayColor, isFadeIn, fadeDuration, fadeDelay).destroyOnFinish = isDestroyOnFinish;
	}

	static CameraFade Begin(Color color, bool isFadeIn, float fadeDuration, float fadeDelay)
	{
		if (instance == null)
			instance = new GameObject("CameraFade").AddComponent<CameraFade>();
		instance.fromAlpha = isFadeIn ? color.a : 0f;
		instance.toAlpha = isFadeIn ? 0f : color.a;
		instance.overlay = color;
		instance.overlay.a = instance.fromAlpha;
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
		float t = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
		overlay.a = fromAlpha + (toAlpha - fromAlpha) * t;
		if (t < 1f)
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
