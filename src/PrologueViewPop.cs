/*
 * Wires the two buttons of a prologue prompt: Continue starts the scenario prologue, while Skip
 * sends a game step of 2 to the server and, on a status-100 reply, marks the prologue done and
 * moves to the main lobby.
 */
using UnityEngine;
using SimpleJSON;

public class PrologueViewPop : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// 버튼 이벤트 생성.
		SetPrologueIsViewPop ();
	}

	void SetPrologueIsViewPop() {
		GameObject buyComicLinkBtn = GameObject.Find ("BT_PrologueIsViewPop_Continue");
		UIEventListener.Get (buyComicLinkBtn).onPress += PrologueIsViewPopContinue;
		
		GameObject buyEnergyBtn = GameObject.Find ("BT_PrologueIsViewPop_Skip");
		UIEventListener.Get (buyEnergyBtn).onPress += PrologueIsViewPopSkip;
	}


	
	void PrologueIsViewPopContinue(GameObject go, bool isPress){
		// onPress fires on both press and release, so only the press half acts.
		if (!isPress) return;
		
		go.GetComponent<UIButton> ().isEnabled = false;

		Extensions.MoveScenarioPrologue ();
	}

	void PrologueIsViewPopSkip(GameObject go, bool isPress){
		if (!isPress) return;
		
		// The button is disabled before the request so repeated presses can't send it again;
		// nothing here turns it back on, whatever the reply status.
		go.GetComponent<UIButton> ().isEnabled = false;

		// 일반 프롤로그 제외 (서버 DATA 업데이트)
		JSONClass PackPacket = new JSONClass ();
		PackPacket.Add ("gamestep", "2");
		WWWForm form = MakeProtocol.MakeData (HttpProtocol.GameStepUpdate_Req, PackPacket);

		SimpleConnecter.Instance.ReqSeverMsgTryReConnect (HttpProtocol.GameStepUpdate_Req, ReqPrologueDone, form, true);
	}

	void ReqPrologueDone(string wwwText) {
		JSONNode jsonData = Extensions.GetJSJONData (wwwText);
		int RevStatus = Extensions.GetRevStatus(jsonData);

		if (RevStatus == 100) {
			GPlayer.gameStarStep = GameStartStep.Prologue_Done;
			MoveSceneCtrl.Instance.ReqSceneMove (SCENE_INFO.MAIN_LOBBY, null, true);			
		}
	}
}
