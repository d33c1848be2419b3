using UnityEngine;

using SimpleJSON;

/// <summary>
/// The "not enough stamina / soul" popup (Prefabs/Pops/StaminaPopup, SoulPopup; isSoul is set on
/// the soul one). "BT_Use" asks whether to use a potion and sends the potion request; its reply
/// sets the player's stamina, soul and potion counts, which the stamina and soul buttons then
/// show. "BT_Close" closes it; the tutorial closes it with DestoryTutorial once its own charge is
/// done.
/// </summary>
public class StminaSoulPop : MonoBehaviour
{
	public bool isSoul;

	private GameObject yesNoPop;

	void Start()
	{
		Transform closeBtn = transform.Search("BT_Close");
		if (closeBtn != null)
			UIEventListener.Get(closeBtn.gameObject).onClick = OnClickClose;
		Transform useBtn = transform.Search("BT_Use");
		if (useBtn != null)
			UIEventListener.Get(useBtn.gameObject).onClick = OnClickUse;
	}

	void OnClickClose(GameObject go)
	{
		Destroy(gameObject);
	}

	public void DestoryTutorial()
	{
		Destroy(gameObject);
	}

	void OnClickUse(GameObject go)
	{
		yesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_3);
		string question = EtcTextManager.GetEtcText(isSoul ? InfoText.QUESTION_SOUL_POTION_USE : InfoText.QUESTION_STAMINA_POTION_USE);
		yesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(question, UsePotion, () => Destroy(yesNoPop), SoundNameExtern.click_equip, SoundNameExtern.click_clear);
	}

	void UsePotion()
	{
		Destroy(yesNoPop);
		HttpProtocol req = isSoul ? HttpProtocol.Soul_Potion_Use_Req : HttpProtocol.Stamina_Potion_Use_Req;
		SimpleConnecter.Instance.ReqSeverMsg(req, OnUsePotion, MakeProtocol.MakeData(req));
	}

	void OnUsePotion(string wwwText)
	{
		JSONNode json = wwwText.GetJSJONData();
		if (json.GetRevStatus() != 100)
		{
			Extensions.SetPopToSetMessage(isSoul ? InfoText.NOT_ENOUGH_SOUL_POTION : InfoText.NOT_ENOUGH_STAMINA_POTION, MSG_POP_TYPE.Warning);
			return;
		}

		JSONNode data = json["data"];
		GPlayer.SetPlayerData(data["cursoul"].AsInt, data["curmaxsoul"].AsInt, data["curstmina"].AsInt, data["curmaxstmina"].AsInt,
			data["remainstminatime"].AsInt, data["remainsoultime"].AsInt, data["soulitemcnt"].AsInt, data["stminaitemcnt"].AsInt);

		GameObject button = GameObject.Find(isSoul ? "BT_Soul" : "BT_Stamina");
		if (isSoul)
		{
			LeadBoardWithAchievements.Instance.UseSoulItem();
			if (button != null)
				button.GetComponent<SoulManager>().ChageSoul();
		}
		else
		{
			LeadBoardWithAchievements.Instance.UseStaminaItem();
			if (button != null)
				button.GetComponent<StminaManager>().ChageStmina();
		}
		Destroy(gameObject);
	}
}
