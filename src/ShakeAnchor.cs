using UnityEngine;

/// <summary>
/// Shakes its object up and down (and a little sideways) around where it stands, within the
/// amounts SetOption gives, for the time StartUpDownShake gives; then puts it back and calls the
/// finish delegate.
/// </summary>
public class ShakeAnchor : MonoBehaviour
{
	private float shakeX;
	private float shakeY;
	private float remainTime;
	private bool isShake;
	private Vector3 basePosition;
	private BaseDelegate onFinish;

	public void SetOption(float x, float y)
	{
		shakeX = x;
		shakeY = y;
	}

	public void StartUpDownShake(float time, BaseDelegate finish = null)
	{
		if (!isShake)
			basePosition = transform.localPosition;
		remainTime = time;
		onFinish = finish;
		isShake = true;
	}

	void Update()
	{
		if (!isShake)
			return;

		remainTime -= Time.deltaTime;
		if (remainTime > 0f)
		{
			transform.localPosition = basePosition + new Vector3(Random.Range(-shakeX, shakeX), Random.Range(-shakeY, shakeY), 0f);
			return;
		}

		isShake = false;
		transform.localPosition = basePosition;
		if (onFinish != null)
			onFinish();
	}
}
