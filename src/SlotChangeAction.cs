/*
 * Handles a press that switches the shown weapon set. The target animation plays either directly
 * or after the server confirms the new active set and its ace weapon.
 */
using UnityEngine;
using SimpleJSON;

public class SlotChangeAction : MonoBehaviour {
	public Animation target;
	public WeaponViewer wep_viewer;
	
	public bool isWepSetPoweredChange = false;
	
	/// <summary>
	/// 100 plays the animation; any other status only logs, so the view does not change.
	/// </summary>
	void ReqSetActiveNumChange(string wwwText){
		JSONNode getData = Extensions.GetJSJONData(wwwText);
		int revStatus = Extensions.GetRevStatus(getData);
		if(revStatus == 100){
			target.Play();
		}else{
			Debug.Log("SlotChangeAction Req Error : 400  존재하지 않는 무기 ");
		}
	}
	
	void OnPress (bool isPressed)
	{

		if(!isPressed){
			return;
		}
		
		// Without a viewer, isWepSetPoweredChange alone chooses between a server request and a
		// plain animation.
		if(wep_viewer == null){
			if(isWepSetPoweredChange){
				SendWeaponSetChange();
			}else{
				target.Play();
			}
			return;
		}
		
		// While the viewer is shown the press only animates; while hidden it asks the server
		// first.
		switch(wep_viewer.isShow) {
			case false :
				SendWeaponSetChange();
				break;
			default :
				target.Play();
				break;
		}
		
	}
	
	void SendWeaponSetChange(){
		JSONClass para = new JSONClass();
		WeaponSlot ws_script = FindObjectOfType(typeof(WeaponSlot)) as WeaponSlot;
		
		// View sets cycle through 0, 1 and 2; for example, ShowSlotNum 2 gives 3, which wraps to
		// 0.
		int nextSetNum = ws_script.ShowSlotNum + 1; // 뷰상 보여지는 세트 번호
		if(nextSetNum >= 3){
			nextSetNum = 0;
		}
		
		
		WeaponCard aceCard = ws_script.getAceCard(nextSetNum);
		
		// With no ace card in the next set, only the animation plays and no request is sent.
		if(aceCard){
			int wepKey = aceCard == null ? 0 : aceCard.wepKey;
			// The server counts sets from 1, so view set 0 is sent as 1.
			nextSetNum = nextSetNum + 1;  // 세트 번호
			
			para.Add("activesetnum", nextSetNum.ToString());
			para.Add("acewepkey", wepKey.ToString());
			WWWForm form = MakeProtocol.MakeData(HttpProtocol.LobbyAceAndSetChange,para);
			SimpleConnecter.Instance.ReqSeverMsg(
				HttpProtocol.LobbyAceAndSetChange , 
				new SimpleConnecter.EventHandler(ReqSetActiveNumChange),
				form,
				true);
				
		}else{
			//UI넘기기만하고 셋팅된 무기 없어서 실패
			target.Play();
		}
		
		
				
		
	}
	
}
