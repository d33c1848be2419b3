using UnityEngine;

/// <summary>
/// The stamina button: its label shows GPlayer's stamina as "cur/max", and while it is below the
/// maximum it recharges by itself, StminaChargeValue every StminaTimeRule seconds, starting from
/// GPlayer.RemainStminaTime. The child "Effect" is the gain effect, shown for effectRunTime seconds.
/// </summary>
public class StminaManager : MonoBehaviour
{
	public float effectRunTime = 2.0f;

	private TimeChecker chargeTimeChecker = new TimeChecker(true);

	public void RunStminaManager()
	{
		ReLoadStmina();
	}

	/// <summary>
	/// Takes GPlayer's stamina and recharge time again, e.g. after a server reply changed them.
	/// </summary>
	public void ReLoadStmina()
	{
		if (GPlayer.CurrentStmina < GPlayer.CurrentMaxStmina)
			chargeTimeChecker.SetTimeChecker(GPlayer.RemainStminaTime, ChargeStmina);
		else
			chargeTimeChecker.IsTimeEnd = true;
		UISetStmina();
	}

	public void ChageStminaMax()
	{
		ReLoadStmina();
	}

	public void ChageStmina()
	{
		UISetStmina();
		SetStminaEffect(true);
		Invoke("HideStminaEffect", effectRunTime);
	}

	public void DecleaseStmina(int useStmina)
	{
		GPlayer.CurrentStmina = Mathf.Max(0, GPlayer.CurrentStmina - useStmina);
		ReLoadStmina();
	}

	public void SetStminaEffect(bool isShow)
	{
		Transform effect = transform.Search("Effect");
		if (effect != null)
			effect.gameObject.SetActive(isShow);
	}

	public float GetEffectRunTime()
	{
		return effectRunTime;
	}

	void HideStminaEffect()
	{
		SetStminaEffect(false);
	}

	void ChargeStmina()
	{
		GPlayer.CurrentStmina = Mathf.Min(GPlayer.CurrentMaxStmina, GPlayer.CurrentStmina + GPlayer.playerBasicInfoValue.StminaChargeValue);
		GPlayer.RemainStminaTime = GPlayer.playerBasicInfoValue.StminaTimeRule;
		ReLoadStmina();
	}

	void UISetStmina()
	{
		GetComponentInChildren<UILabel>().text = string.Format("{0}/{1}", GPlayer.CurrentStmina, GPlayer.CurrentMaxStmina);
	}

	void Update()
	{
		chargeTimeChecker.TimeUpdate();
	}
}
