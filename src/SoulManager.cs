using UnityEngine;

/// <summary>
/// The soul button: its label shows GPlayer's soul as "cur/max", and while it is below the
/// maximum it recharges by itself, SoulChargeValue every SoulTimeRule seconds, starting from
/// GPlayer.RemainSoulTime. The child "Effect" is the gain effect, shown for effectRunTime seconds.
/// </summary>
public class SoulManager : MonoBehaviour
{
	public float effectRunTime = 2.0f;

	private TimeChecker chargeTimeChecker = new TimeChecker(true);

	public void RunSoulManager()
	{
		ReLoadSoul();
	}

	/// <summary>
	/// Takes GPlayer's soul and recharge time again, e.g. after a server reply changed them.
	/// </summary>
	public void ReLoadSoul()
	{
		if (GPlayer.CurrentSoul < GPlayer.CurrentMaxSoul)
			chargeTimeChecker.SetTimeChecker(GPlayer.RemainSoulTime, ChargeSoul);
		else
			chargeTimeChecker.IsTimeEnd = true;
		UISetSoul();
	}

	public void ChageSoulMax()
	{
		ReLoadSoul();
	}

	public void ChageSoul()
	{
		UISetSoul();
		SetSoulEffect(true);
		Invoke("HideSoulEffect", effectRunTime);
	}

	public void SetSoulEffect(bool isShow)
	{
		Transform effect = transform.Search("Effect");
		if (effect != null)
			effect.gameObject.SetActive(isShow);
	}

	public float GetEffectRunTime()
	{
		return effectRunTime;
	}

	void HideSoulEffect()
	{
		SetSoulEffect(false);
	}

	void ChargeSoul()
	{
		GPlayer.CurrentSoul = Mathf.Min(GPlayer.CurrentMaxSoul, GPlayer.CurrentSoul + GPlayer.playerBasicInfoValue.SoulChargeValue);
		GPlayer.RemainSoulTime = GPlayer.playerBasicInfoValue.SoulTimeRule;
		ReLoadSoul();
	}

	void UISetSoul()
	{
		GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", GPlayer.CurrentSoul, GPlayer.CurrentMaxSoul);
	}

	void Update()
	{
		chargeTimeChecker.TimeUpdate();
	}
}
