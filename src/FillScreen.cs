using UnityEngine;

/// <summary>
/// A flash of the whole screen in one colour: it fades in, stays, fades out and goes away. color
/// holds the colour with the flash's alpha of the moment.
/// </summary>
public class FillScreen : MonoBehaviour
{
	public Color color;

	private float fadeInTime;
	private float stayTime;
	private float fadeOutTime;
	private float runTime;

	public static void StartFillFlashScreen(Color fillColor, float fadeIn, float stay, float fadeOut)
	{
		FillScreen fill = new GameObject("FillScreen").AddComponent<FillScreen>();
		fill.color = fillColor;
		fill.color.a = 0f;
		fill.fadeInTime = fadeIn;
		fill.stayTime = stay;
		fill.fadeOutTime = fadeOut;
	}

	void Update()
	{
		runTime += Time.deltaTime;
		if (runTime < fadeInTime)
			color.a = runTime / fadeInTime;
		else if (runTime < fadeInTime + stayTime)
			color.a = 1f;
		else if (runTime < fadeInTime + stayTime + fadeOutTime)
			color.a = 1f - (runTime - fadeInTime - stayTime) / fadeOutTime;
		else
			Destroy(gameObject);
	}
}
