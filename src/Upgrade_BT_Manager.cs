/*
 * Drives the weapon upgrade and sell screen. It hooks named buttons to one press handler, switches
 * between the main upgrade panel and the item-selection panel, and sends sell and upgrade requests
 * to the server. MakeUpGradeBtnStruct must run first, because it caches the tagged panel groups
 * and the grid that every phase method toggles. Each panel change waits for the current panel's
 * animation to end through Invoke, and the shared isPressgoToSelection flag blocks a second change
 * until the target phase method clears it. Server replies arrive in listener callbacks that
 * rebuild QueryDataManager data, then hand off to UpGradManager or load the upgrading scene.
 */
using UnityEngine;
using SimpleJSON;
using System.Linq;
using System;
using System.Collections.Generic;
using FiveRocksUnity;
public class Upgrade_BT_Manager : MonoBehaviour {
	/// <summary>
	/// Tagged panel groups cached by MakeUpGradeBtnStruct. FindGameObjectsWithTag returns only
	/// active objects, so caching them while they are visible lets the phase methods turn them back
	/// on after hiding them. Every phase method calls ToList on these arrays, which throws if
	/// MakeUpGradeBtnStruct has not run.
	/// </summary>
	GameObject[] SellTabPrefab;
	GameObject[] UpgradeTabPrefab;
	GameObject[] SellSelectionPrefab;
	GameObject[] UpgradeTargetSelectionPrefab;
	GameObject[] UpgradeSourceSelectionPrefab;
	/// <summary>
	/// Selection grid root. It is shown only during a selection phase and is hidden on every return
	/// to the main panel.
	/// </summary>
	GameObject UISelectGrid;
	/// <summary>
	/// Blocks a second panel change while an Invoke from an earlier press is still pending.
	/// SelectBtnProc and the goTo methods set it, and only the phase methods that the delayed
	/// Invoke runs clear it.
	/// </summary>
	bool isPressgoToSelection = false;
	public GameObject Anchor_UI_Item_Select_Phase;
	public GameObject Anchor_UI_Upgrade_Main;
	public GameObject _Wep_Viwer;
	public UpGradManager upgradeMrg;
	/// <summary>
	/// Set once an upgrade succeeds, so later upgrade presses send nothing while the upgrading
	/// scene loads. Nothing in this class resets it.
	/// </summary>
	bool isMoveUpgradeMove = false;
	
	/// <summary>
	/// Starts the main panel in its shown state by playing its transition clip backwards.
	/// </summary>
	void Awake(){
		upgradeMainAnimation();		
	}
	
	/// <summary>
	/// Must run before any press or phase change, because it caches the tagged groups and registers
	/// RunBtnAction on each named button. GameObject.Find sees only active objects, so a button
	/// that is inactive at this moment gets no handler and is only logged in debug builds.
	/// </summary>
	public void MakeUpGradeBtnStruct (){
		SellTabPrefab 					= GameObject.FindGameObjectsWithTag("SellTab");
		UpgradeTabPrefab 				= GameObject.FindGameObjectsWithTag("UpgradeTab");
		SellSelectionPrefab 			= GameObject.FindGameObjectsWithTag("SellSelection");
		UpgradeTargetSelectionPrefab 	= GameObject.FindGameObjectsWithTag("UpTargetSelection");
		UpgradeSourceSelectionPrefab 	= GameObject.FindGameObjectsWithTag("UpSourceSelection");
		UISelectGrid 					= GameObject.FindWithTag("UI_Grid_source_base");
		string[] BtnList = {
			"BT_BackToUpgrade",
			"BT_BackToSell",
			"BT_BackToSource",
			"BT_Card_Sell_Confirm",
			"BT_Source_Confirm",
			"BT_Target_Confirm",
			"BT_Upgrade_Confirm",
			"BT_Upgrade_Tab",
			"BT_Sell_Tab",
			"BT_Target_Box",
			"BT_Source_Box",
			"BT_Change_SellSource",
			"BT_SellSource_Box",
			"BT_Change_Target",
			"BT_Change_Source",
			"BT_ShowHide",
			"BT_Sell_Confirm",
			"BT_UpgradeToMain"
			};
		BtnList.ToList().ForEach(obj => {
				GameObject findBt = GameObject.Find(obj);
				if (findBt != null) {
					UIEventListener.Get(findBt).onPress += RunBtnAction;

				} else {
					if(DevSetting.isONDebug)
						Debug.Log("find null :"+obj);
				}
			});
			
		//백버튼 액션 등록
		AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
	}
	
	/// <summary>
	/// Hides the selection panel, the weapon viewer, the sell tab groups and the grid. It relies on
	/// the arrays and the grid cached by MakeUpGradeBtnStruct.
	/// </summary>
	public void SetEnchanceTabActive (){
			Anchor_UI_Item_Select_Phase.SetActive(false);
			_Wep_Viwer.SetActive(false);
		   SellTabPrefab.ToList().ForEach (obj => {
				    obj.SetActive(false);
				});		
			UISelectGrid.SetActive(false);
		
	}
	/// <summary>
	/// Single press handler for every registered button, which picks its action by the GameObject's
	/// name. Renaming a button in the scene therefore breaks both its registration and this
	/// dispatch. The listener fires on press and on release, and only the press is acted on. Names
	/// without a case are ignored.
	/// </summary>
	void RunBtnAction(GameObject obj, bool isPress) {

		//버튼 액션 로직
		if (!isPress)
            return;

		switch (obj.name) {
		    case "BT_UpgradeToMain" :
				MoveBackScene();
			break;
			//     판매버튼                                         
			case "BT_Sell_Confirm":
					Sell_Confirm(obj);
			break;
			
			//     강화버튼                                 
			case "BT_Upgrade_Confirm":
					upgrade_Confirm(obj);
			break;
			
			//     무기 카드 판매버튼                                  
			case "BT_Card_Sell_Confirm":
					// Confirm buttons clear the Android back handler and hide the detail view.
					// They then wait for the selection panel's closing clip, after which the named
					// method runs.
					AppExitForAndroid.ClearOnBackPopBtn();
					upgradeMrg.ShowHideUIDetail(false);
					SelectBtnProc(obj,"SellWeaponConfirmProc");
			break;
			
			case "BT_BackToSell":
					BackToSell();
			break;
			
			//강화 대상 확인 버튼                             
			case "BT_Target_Confirm":
					AppExitForAndroid.ClearOnBackPopBtn();
					upgradeMrg.ShowHideUIDetail(false);
					SelectBtnProc(obj,"BaseWeaponConfirmProc");
			break;
			
			//강화 재료 확인버튼                     
			case "BT_Source_Confirm":
					AppExitForAndroid.ClearOnBackPopBtn();
					upgradeMrg.ShowHideUIDetail(false);
					SelectBtnProc(obj,"StuffWeaponConfirmProc");
			break;
			
			//리셋버튼 
			case "BT_BackToUpgrade":
			// Both back buttons share one return path to the upgrade main panel.
			case "BT_BackToSource":						
					BackToUpGradeAndToSource();
			break;
								
				//무기 강화 탭버튼                     
			case "BT_Upgrade_Tab":
					Change_SellTabToUpgradeTab(obj);
			break;
			
			//무기 판매 탭버튼                       
			case "BT_Sell_Tab":
					Change_UpGradeTabToSellTab(obj);
			break;
			
				//강화 대상 선택 버튼                      
			case "BT_Target_Box":
			case "BT_Change_Target" :
					goToUpTargetSelection(obj);
			break;
			
				//강화 재료 선택 버튼                      
			case "BT_Source_Box":
			case "BT_Change_Source":
					goToUpSourceSelection(obj);
			break;
			
			//판매 무기 선택 버튼                        
			case "BT_Change_SellSource" :
			case "BT_SellSource_Box":
					goToSellSourceSelection(obj);
			break;
			
			case "BT_ShowHide":						
				wep_showhide(obj);
			break;
		}
	}//function end	
	
	/// <summary>
	/// Android back key during sell selection. It plays the on-screen back button's animation, if
	/// that button is active, so the panel closes as if it were tapped, then takes the same path as
	/// the button.
	/// </summary>
	private void BackToSellAndroidBackKey (){
		
		GameObject button = null;
		button = GameObject.Find("BT_BackToSell");
		if(button !=null){
			button.GetComponent<UIButtonPlayAnimation>().Play(true);
		}
		
		BackToSell();		
	}
	
	
	private void BackToSell (){
		
		AppExitForAndroid.ClearOnBackPopBtn();
		upgradeMrg.ShowHideUIDetail(false);
		SelectBtnProc(null,"activeMainUpgradeSell");
		
	}
	
	
	
	/// <summary>
	/// Tries BT_BackToUpgrade first and falls back to BT_BackToSource, since only the one in the
	/// active selection group can be found. The return path runs even if neither button is found.
	/// </summary>
	private void BackToUpGradeAndToSourceForAndroidBackKey(){
		
		GameObject button = null;
		button = GameObject.Find("BT_BackToUpgrade");
		if(button != null){
			button.GetComponent<UIButtonPlayAnimation>().Play(true);
		}else{
			button = GameObject.Find("BT_BackToSource");
			
			if(button !=null){
				button.GetComponent<UIButtonPlayAnimation>().Play(true);
			}
		}
		
		
		BackToUpGradeAndToSource();
		
	}
	
	private void BackToUpGradeAndToSource(){
		AppExitForAndroid.ClearOnBackPopBtn();
		upgradeMrg.ShowHideUIDetail(false);
		SelectBtnProc(null,"BackUpGradeEnchanceScene");
	}
	
	//씬이동
	void MoveBackScene(){		
		// Leaves the scene only while BT_UpgradeToMain is present and active. This method is also
		// registered as the Android main back action.
		GameObject button = GameObject.Find("BT_UpgradeToMain");
		
		if(button != null){
			BtnSecenLoadManager btnLoadScene = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
			btnLoadScene.MoveBackScene(null);			
		}
	}
	
	/// <summary>
	/// Starts the delayed return from the selection panel. CallFunction names a private method that
	/// Invoke runs once the Select_Phase_InActive clip ends. The delay is the clip length times its
	/// absolute speed, so a 0.5 second clip at speed -1 waits 0.5 seconds. The method is scheduled
	/// only while that clip is playing. The flag set here is cleared by activeMainUpgradePhase or
	/// activeMainUpgradeSell, which every callback reaches.
	/// </summary>
	public void SelectBtnProc(GameObject obj, string CallFunction){

		if (isPressgoToSelection)
			return;

		isPressgoToSelection = true;
		string ActionName = "Select_Phase_InActive";
			
		if(Anchor_UI_Item_Select_Phase.animation.IsPlaying(ActionName)){	
		 	 Invoke(CallFunction, (Anchor_UI_Item_Select_Phase.animation[ActionName].length *  Mathf.Abs(Anchor_UI_Item_Select_Phase.animation[ActionName].speed)));	
		}
		
	}
	
	/// <summary>
	/// Runs after the cards to sell are confirmed. It restores the main panel, points UpGradManager
	/// at the sell grid and sell tab, and clears the inventory items built for selection before
	/// resetting the grid manager.
	/// </summary>
	private void SellWeaponConfirmProc(){
		RideGridManager gridManager = FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
		activeMainUpgradePhase();
		upgradeMrg.SetSelectedGrid(GridScene.Sell);
		upgradeMrg.SetSellTab();
		upgradeMrg.DestoryInvenItem();
		
		gridManager.Reset();
	}
	
	/// <summary>
	/// Sends every card in upgradeMrg.sellItem as one request of the form {sellwepcnt,
	/// sellweplist:[{wepkey, wepidx}, ...]}, with all values as strings. With two cards, sellwepcnt
	/// is "2" and the list holds indexes 0 and 1.
	/// </summary>
	void Sell_Confirm(GameObject obj){
		
		JSONClass actionSend = new JSONClass();	
		
		string CountTemp = upgradeMrg.sellItem.Count.ToString();
		actionSend.Add ("sellwepcnt"	, new JSONData(CountTemp));
		
		for (int i = 0; i < upgradeMrg.sellItem.Count; i++) {
			actionSend ["sellweplist"] [i] ["wepkey"] = (new JSONData(upgradeMrg.sellItem[i].GetComponent<WeaponCard>().wepKey.ToString()));
			actionSend ["sellweplist"] [i] ["wepidx"] = (new JSONData(upgradeMrg.sellItem[i].GetComponent<WeaponCard>().uniq_idx.ToString()));
		}
		
		// The reply arrives later through SellConfirmListener, not on return from this call.
		var sendMsg = MakeProtocol.MakeData(HttpProtocol.Item_Sell_Req, actionSend);
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Item_Sell_Req,SellConfirmListener,sendMsg);
	}

	/// <summary>
	/// Only status 100 changes state. Statuses 400, 401 and 402 show their warnings, and any other
	/// status is ignored without a message.
	/// </summary>
	void SellConfirmListener (string wwwText){
		JSONNode Rootjson = Extensions.GetJSJONData(wwwText);
		int status = Extensions.GetRevStatus (Rootjson);
		
		if (status == 100) {
			
			FiveRocks.TrackEvent("sellWeapon");
			
			// In CLIENT_ONNY mode the response data is not read, and UpGradManager finishes the
			// sale from its own state.
			if (DevSetting.serverType == ServerType.CLIENT_ONNY) {
				upgradeMrg.SellWeaponCardConfirm ();
			} else {
				// The local inventory and weapon sets are cleared and rebuilt from the response,
				// so they match the server after the sale.
				QueryDataManager.DestoryData ();
				QueryDataManager.DestoryWeponSlotData ();
				
				int curgool		=	Rootjson ["data"] ["curgold"].AsInt;
				int curwepcnt	=	Rootjson ["data"] ["curwepcnt"].AsInt;
				int activesetnum =	Rootjson ["data"] ["activesetnum"].AsInt;
				int totalslotcnt =	Rootjson ["data"] ["totalslotcnt"].AsInt;

				// curwepcnt sets how many invenweplist entries are read; with curwepcnt 0 the
				// inventory stays empty.
				for (int i = 0 ; i < curwepcnt; i++){

					int wepidx 			= Rootjson ["data"] ["invenweplist"] [i] ["wepidx"].AsInt;
					int weplv			= Rootjson ["data"] ["invenweplist"] [i] ["weplv"].AsInt;
					int weplimitcount	= Rootjson ["data"] ["invenweplist"] [i] ["weplimitcount"].AsInt;
					bool islegend 		= Rootjson ["data"] ["invenweplist"] [i] ["islegend"].AsBool;
					int wepkey			= Rootjson ["data"] ["invenweplist"] [i] ["wepkey"].AsInt;
					int gettime			= Rootjson ["data"] ["invenweplist"] [i] ["gettime"].AsInt;
			
					
					QueryDataManager.AddInvenWeaponCard(wepidx, wepkey, weplv, islegend, weplimitcount, gettime , 0);
				}
				
				GPlayer.SetPlayerData(curgool, curwepcnt);
				// The server counts sets and slots from 1 and the client from 0, so activesetnum 1
				// becomes activeSlotNum 0. setnum and slotnum below are shifted the same way.
				QueryDataManager.wepSlotData.activeSlotNum = activesetnum - 1;
				
				for (int i = 0; i < totalslotcnt; i++) {

						int setnum  		= Rootjson ["data"] ["wepsetlist"] [i] ["setnum"].AsInt;
						int slotnum 		= Rootjson ["data"] ["wepsetlist"] [i] ["slotnum"].AsInt;
						bool isace 			= Rootjson ["data"] ["wepsetlist"] [i] ["isace"].AsBool;
						int wepidx 			= Rootjson ["data"] ["wepsetlist"] [i] ["wepidx"].AsInt;
						int weplv			= Rootjson ["data"] ["wepsetlist"] [i] ["weplv"].AsInt;
						int weplimitcount	= Rootjson ["data"] ["wepsetlist"] [i] ["weplimitcount"].AsInt;
						bool islegend 		= Rootjson ["data"] ["wepsetlist"] [i] ["islegend"].AsBool;
						int wepkey			= Rootjson ["data"] ["wepsetlist"] [i] ["wepkey"].AsInt;
						
					// Slot cards flagged by isace become Ace, and every other slot card is Normal.
					CardProperty prop = isace == true ? CardProperty.Ace : CardProperty.Normal;
					
					QueryDataManager.AddWeaponSlotData(wepidx , wepkey, weplv, weplimitcount , islegend, setnum - 1, slotnum - 1, prop);
				}				
				
				// Called only after the data is rebuilt, so UpGradManager works on the post-sale
				// inventory.
				upgradeMrg.SellWeaponCardConfirm();
		
			}
			
			AudioController.PlayEx(SoundNameExtern.weapon_result);
			Extensions.SetPopToSetMessage (InfoText.LABEL_SELL_FINSH,MSG_POP_TYPE.info);
			
		} else if (status == 400) {
			Extensions.SetPopToSetMessage (InfoText.LABEL_SELL_ERR_SELLED,MSG_POP_TYPE.Warning);
		} else if (status == 401) {
			Extensions.SetPopToSetMessage (InfoText.LABEL_SELL_ERR_SET_EXIST_WEP,MSG_POP_TYPE.Warning);
		} else if (status == 402) {
			Extensions.SetPopToSetMessage (InfoText.LABEL_SELL_ERR_NOT_EXIST_WEP,MSG_POP_TYPE.Warning);
		}
	}
	
	/// <summary>
	/// StuffAndBaseEnchance decides the path: 1 sends the upgrade request, 0 asks
	/// FiveRocksPlaceMentManager for the NeedCraftGold placement, and any other value does nothing.
	/// Both paths are skipped once an upgrade has succeeded.
	/// </summary>
	void upgrade_Confirm(GameObject obj){
		
		int jugdeMent = upgradeMrg.StuffAndBaseEnchance ();
		
		if (jugdeMent == 1 && isMoveUpgradeMove == false) {
			
			// The request has the form {basewepkey, basewepidx, stuffwepcnt,
			// stuffweplist:[{wepkey, wepidx}, ...]}, with all values as strings, and the reply
			// goes to UpgradeConfirmListener.
			JSONClass actionSend = new JSONClass();	
			
			string basewepkey 	= upgradeMrg.BaseItemCard.wepKey.ToString();
			string basewepidx 	= upgradeMrg.BaseItemCard.uniq_idx.ToString();
			string stufwepcnt 	= upgradeMrg.stuffItem.Count.ToString();
		
			actionSend.Add ("basewepkey"	, new JSONData(basewepkey));
			actionSend.Add ("basewepidx"	, new JSONData(basewepidx));
			actionSend.Add ("stuffwepcnt"	, new JSONData(stufwepcnt));
			
			for (int i = 0; i < upgradeMrg.stuffItem.Count; i++) {
				actionSend ["stuffweplist"] [i] ["wepkey"] = (new JSONData(upgradeMrg.stuffItem[i].GetComponent<WeaponCard>().wepKey.ToString()));
				actionSend ["stuffweplist"] [i] ["wepidx"] = (new JSONData(upgradeMrg.stuffItem[i].GetComponent<WeaponCard>().uniq_idx.ToString()));
			}
				
			
			var sendMsg = MakeProtocol.MakeData(HttpProtocol.Upgrade_Item_req, actionSend);
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Upgrade_Item_req,UpgradeConfirmListener,sendMsg);
			
		} else if(jugdeMent == 0 && isMoveUpgradeMove == false){
			
			FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.NeedCraftGold,  onFiveRockReward); 
			
			
		}
	}
	
	/// <summary>
	/// Reads the placement result as text split on '|': the first field is an item index and the
	/// second a count. A null result, or a first field containing "cashitem", does nothing. For
	/// "9700|500" the item is looked up by Idx 9700, 500 is added to GPlayer.Gold, and the gold
	/// display is refreshed. Convert.ToInt32 throws FormatException if either field is not an
	/// integer.
	/// </summary>
	private void onFiveRockReward(string result){
		
		if(result != null){
		string[] array = result.Split ('|');
		
		if(array != null){		
				
			if(array[0].Contains("cashitem")){
				return;
			}
			int itemIdx =  Convert.ToInt32(array[0]);
			int boostercount = Convert.ToInt32(array[1]);
			
			// An index with no match in ItemSheetList leaves gold unchanged.
			ItemSheet item = DataManager.ItemSheetList.Find(delegate(ItemSheet obj) {
					return obj.Idx ==itemIdx;	
			});
			
			if(item != null){		
				
				// Items 11000 and 11001 return here. Only the four indexes below change gold, and
				// any other item that is found does nothing.
				if(item.Idx == 11000 || item.Idx == 11001){
					return;
				}
				
				if(item.Idx == 9700 || item.Idx == 44000 || item.Idx == 44001 || item.Idx == 44002){
				
					GPlayer.Gold += boostercount;
					upgradeMrg.reFlashEnchanceGoldUi();
				
				}
				
				
			}
		}
		}
	}
			
	/// <summary>
	/// Invoked by UpgradeConfirmListener after the main panel's clip has played forward.
	/// </summary>
	private void loadUpgradingScene(){
		StartCoroutine(SceneManager.MoveSceneFromName(SCENE_INFO.UPGRADING));	
	}
			
	/// <summary>
	/// On status 100 the upgrade result is stored in QueryDataManager, the main panel clip plays
	/// forward from the start, and the upgrading scene loads when it ends. Statuses 400 to 404 show
	/// their warnings, and any other status is ignored.
	/// </summary>
	private void UpgradeConfirmListener (string wwwText){

		JSONNode Rootjson = Extensions.GetJSJONData(wwwText);
		int status = Extensions.GetRevStatus (Rootjson);
		
		if (status == 100) {
			FiveRocks.TrackEvent("CraftWeapon");
			// Set before anything else, so no second request can start while the scene change is
			// pending.
			isMoveUpgradeMove = true;
			QueryDataManager.DestoryData ();
			
			// CLIENT_ONNY builds the result record locally from a random weapon's uniq_idx, fixed
			// values and these four effect labels, instead of reading the response.
			if (DevSetting.serverType == ServerType.CLIENT_ONNY) {
			int item_uniq_idx = WeaponManager.Instance.getWeaponInfoRandom().uniq_idx;
			List<string> addEffects = new List<string>();
			addEffects.Add("캐릭터 효과");
			addEffects.Add("요일 효과");
			addEffects.Add("VIP 효과");
			addEffects.Add("이벤트 효과");
				QueryDataManager.AddReciveDataForUpgradeFinshItem(item_uniq_idx,71100,10,40,40,50,10000,10000,1989,4000,4000,3,ItemType.upgrade_finsh,true,CardUpgradeState.Legend_Arousal,1600, 15999, true, true, true,456, addEffects);
			} else {
				int wepidx				=	Rootjson ["data"] ["wepidx"].AsInt;
				int oldlv 				=	Rootjson ["data"] ["oldlv"].AsInt;
				int oldmaxlv			=	Rootjson ["data"] ["oldmaxlv"].AsInt;
				int curlv				=	Rootjson ["data"] ["curlv"].AsInt;
				int curmaxlv			=	Rootjson ["data"] ["curmaxlv"].AsInt;
				int curatk				=	Rootjson ["data"] ["curatk"].AsInt;
				int curhp				=	Rootjson ["data"] ["curhp"].AsInt;
				int normaluprate		=	Rootjson ["data"] ["normaluprate"].AsInt;
				int adduprate			=	Rootjson ["data"] ["adduprate"].AsInt;
				
				// Each addupeffectlist entry supplies one addeffect string; an empty list leaves
				// addEffects empty.
				int addupeffectCnt		= Rootjson ["data"] ["addupeffectlist"].Count;
				
				List<string> addEffects = new List<string>();
				for (int i = 0; i < addupeffectCnt; i++) {
					string effect = (string)Rootjson ["data"] ["addupeffectlist"] [i]["addeffect"];
					addEffects.Add(effect);
				}
				
				int upatk				=	Rootjson ["data"] ["upatk"].AsInt;
				int uphp				=	Rootjson ["data"] ["uphp"].AsInt;
				int upremaincnt			=	Rootjson ["data"] ["upremaincnt"].AsInt;
				bool isnewwep			=	Rootjson ["data"] ["isnewwep"].AsBool;
				bool islimitup			=	Rootjson ["data"] ["islimitup"].AsBool;
				int curexp				=	Rootjson ["data"] ["curexp"].AsInt;
				int maxexp				=	Rootjson ["data"] ["maxexp"].AsInt;
				bool islegend			=	Rootjson ["data"] ["islegend"].AsBool;
				bool ismaxlevelover		=	Rootjson ["data"] ["ismaxlevelover"].AsBool;
				
				// The weapon index and the upgraded base card's weapon key fill the first two positions.
				QueryDataManager.AddReciveDataForUpgradeFinshItem(wepidx,upgradeMrg.BaseItemCard.wepKey,oldlv,oldmaxlv,curlv,curmaxlv,curatk,curhp,normaluprate,upatk,uphp,upremaincnt,ItemType.upgrade_finsh,islimitup,CardUpgradeState.Normal,curexp,maxexp,isnewwep,islegend, ismaxlevelover, adduprate, addEffects);	
			}

			
			// Plays the clip forward from time 0, the reverse of upgradeMainAnimation. With speed
			// 1, the Invoke delay below equals the clip length.
			Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].speed = 1;
			Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].time = 0;			
			Anchor_UI_Upgrade_Main.animation.Play("Select_Phase_Active");
			
			
			if(Anchor_UI_Upgrade_Main.animation.IsPlaying("Select_Phase_Active")){		
		 	 Invoke("loadUpgradingScene", (Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].length *  Mathf.Abs(Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].speed)));	
			}
		  
		} else if (status == 400){
			Extensions.SetPopToSetMessage (InfoText.LABEL_UPGRADE_ERR_NOT_EXIST_WEP,MSG_POP_TYPE.Warning);
		} else if (status == 401){
			Extensions.SetPopToSetMessage (InfoText.LABEL_UPGRADE_NOT_ENOUGH_GOLD,MSG_POP_TYPE.Warning);
		} else if (status == 402){
			Extensions.SetPopToSetMessage (InfoText.LABEL_UPGRADE_NOT_MORE_UP,MSG_POP_TYPE.Warning);
		} else if (status == 403){
			Extensions.SetPopToSetMessage (InfoText.LABEL_UPGRADE_CANT_WEP,MSG_POP_TYPE.Warning);
		} else if (status == 404){
			Extensions.SetPopToSetMessage (InfoText.LABEL_UPGRADE_ERR_ACTIVE_SET_WEP_NO_STUFF,MSG_POP_TYPE.Warning);
		}
		      
	}
	
	/// <summary>
	/// Switches the tab header to upgrade. The active tab gets the Upper_Tab01 sprite and full
	/// label alpha, and the inactive one gets Upper_Tab02 and alpha 0.5. Sell selections and the
	/// base item are cleared before the upgrade groups are shown. All four named header objects
	/// must be active, since each Find result is used without a null check.
	/// </summary>
	void Change_SellTabToUpgradeTab (GameObject obj){
		// sell tab info
		UISlicedSprite SellBg = GameObject.Find("Sell_Tab_BG").GetComponent<UISlicedSprite>();
		SellBg.SpriteChage("Upper_Tab02");
		
		UILabel sellLabel 	= GameObject.Find("L_Sell").GetComponent<UILabel>();
		sellLabel.alpha 	= 0.5f;
		
		// upgrade tab info
		UISlicedSprite upgradeBg = GameObject.Find("Upgrade_Tab_BG").GetComponent<UISlicedSprite>();
		upgradeBg.SpriteChage("Upper_Tab01");
		
		UILabel upgradeLabel 	= GameObject.Find("L_Upgrade").GetComponent<UILabel>();
		upgradeLabel.alpha 		= 1f;
		
		upgradeMrg.SellItemDestory();
		upgradeMrg.MakeBaseItemEmpty();
		
		upGradeTab();								

	}
	
	/// <summary>
	/// Return target of the sell back button. It makes the same panel switch as
	/// activeMainUpgradePhase and clears the flag, then restores the sell tab and resets both
	/// UpGradManager's grid and the RideGridManager.
	/// </summary>
	void activeMainUpgradeSell(){
		RideGridManager gridManager = FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
		
		Anchor_UI_Item_Select_Phase.SetActive(false);
		Anchor_UI_Upgrade_Main.SetActive(true);
		_Wep_Viwer.SetActive(false);
		UISelectGrid.SetActive(false);
		
		Anchor_UI_Upgrade_Main.animation.enabled = true;
		upgradeMainAnimation();
		isPressgoToSelection = false;
		
		upgradeMrg.SetSellTab();
		upgradeMrg.GridReset();
		gridManager.Reset();
	}
	
	/// <summary>
	/// Mirror of Change_SellTabToUpgradeTab for the sell tab. It clears the stuff and base items
	/// rather than the sell selections.
	/// </summary>
	void Change_UpGradeTabToSellTab (GameObject obj){
		// sell tab info
		UISlicedSprite SellBg = GameObject.Find("Sell_Tab_BG").GetComponent<UISlicedSprite>();
		
		SellBg.SpriteChage("Upper_Tab01");
		
		UILabel sellLabel = GameObject.Find("L_Sell").GetComponent<UILabel>();
		sellLabel.alpha = 1;
		
		// upgrade tab info
		UISlicedSprite upgradeBg = GameObject.Find("Upgrade_Tab_BG").GetComponent<UISlicedSprite>();
		upgradeBg.SpriteChage("Upper_Tab02");


		UILabel upgradeLabel = GameObject.Find("L_Upgrade").GetComponent<UILabel>();
		upgradeLabel.alpha = 0.5f;
		
		upgradeMrg.StuffItemBaseItemDestory();
		sellTab();							
	}
	
	/// <summary>
	/// Opens base weapon selection once the main panel's Select_Phase_Active clip ends, using the
	/// same length-times-absolute-speed delay as SelectBtnProc. It also points the Android back key
	/// at the upgrade return path. The flag stays set until activeTargetSelectionPhase clears it.
	/// </summary>
	void goToUpTargetSelection(GameObject obj){
		if (isPressgoToSelection)
			return;
		
		isPressgoToSelection = true;	
		
		if(Anchor_UI_Upgrade_Main.animation.IsPlaying("Select_Phase_Active")){
		  Invoke("activeTargetSelectionPhase", (Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].length * Mathf.Abs(Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].speed)));		  
		}
		
		AppExitForAndroid.SetOnBackPopBtn(BackToUpGradeAndToSourceForAndroidBackKey);
		
	}
	
	/// <summary>
	/// Same as goToUpTargetSelection, but opens material selection through
	/// activeSourceSelectionPhase.
	/// </summary>
	void goToUpSourceSelection(GameObject obj){
			
		if (isPressgoToSelection)
			return;
		
		isPressgoToSelection = true;	

		if(Anchor_UI_Upgrade_Main.animation.IsPlaying("Select_Phase_Active")){
		 	 Invoke("activeSourceSelectionPhase", (Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].length * Mathf.Abs(Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].speed)));	 
		}
		
		AppExitForAndroid.SetOnBackPopBtn(BackToUpGradeAndToSourceForAndroidBackKey);
		
	}
	
	/// <summary>
	/// Same pattern for sell selection, except the Android back key is pointed at the sell return
	/// path.
	/// </summary>
	void goToSellSourceSelection(GameObject obj){
				
		if (isPressgoToSelection)
			return;
		
		string ActionName = "Select_Phase_Active" ;
		
		isPressgoToSelection = true;			
		if(Anchor_UI_Upgrade_Main.animation.IsPlaying(ActionName)){
		  Invoke("activeSellSelectionPhase", (Anchor_UI_Upgrade_Main.animation[ActionName].length * Mathf.Abs(Anchor_UI_Upgrade_Main.animation[ActionName].speed)));
		}
		
		AppExitForAndroid.SetOnBackPopBtn(BackToSellAndroidBackKey);
	}
	
	/// <summary>
	/// Flips UpGradManager's grade-over view flag. It then pushes the new value into the UI, the
	/// material list, the sort order and the bottom message, in that order.
	/// </summary>
	void wep_showhide(GameObject obj){
		
		upgradeMrg.isStuffInvenViewGradeOver = !upgradeMrg.isStuffInvenViewGradeOver;
		upgradeMrg.UISetGradeOverView(upgradeMrg.isStuffInvenViewGradeOver);
		upgradeMrg.StuffGradeSwap(upgradeMrg.isStuffInvenViewGradeOver);
		upgradeMrg.UISetSortOrder();
		upgradeMrg.CheckBottomItemListMsg();
					
	}
	
	/// <summary>
	/// Callback of the upgrade back buttons. It returns to the main panel on the upgrade tab and
	/// resets both UpGradManager's grid and the RideGridManager.
	/// </summary>
	private void BackUpGradeEnchanceScene(){
		RideGridManager gridManager = FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
		activeMainUpgradePhase();
		upgradeMrg.SetEnchanceTab();
		upgradeMrg.GridReset();
		
		gridManager.Reset();
	}
	
	/// <summary>
	/// Runs after the target is confirmed. SetCurSeqBaseWeapon changes the grid manager's mode
	/// before the tab is rebuilt and the grid is reset.
	/// </summary>
	private void BaseWeaponConfirmProc(){
		upgradeMrg.ShowHideUIDetail(false);
		RideGridManager gridManager = FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
		activeMainUpgradePhase();
		gridManager.SetCurSeqBaseWeapon(); //강화 대상 결정후 mode 변경 
		upgradeMrg.SetEnchanceTab();
		
		gridManager.Reset();
	}
			
	/// <summary>
	/// Runs after the materials are confirmed. It selects the stuff_select grid, rebuilds the
	/// upgrade tab and clears the inventory items built for selection.
	/// </summary>
	private void StuffWeaponConfirmProc(){
		RideGridManager gridManager = FindObjectOfType(typeof(RideGridManager)) as RideGridManager;
		activeMainUpgradePhase();
		upgradeMrg.SetSelectedGrid(GridScene.stuff_select);
		upgradeMrg.SetEnchanceTab();
		upgradeMrg.DestoryInvenItem();
		
		gridManager.Reset();
	}
	
	/// <summary>
	/// Shared return to the main panel. It hides the selection panel, viewer and grid, replays the
	/// main panel clip, and clears the transition flag so the next press is accepted.
	/// </summary>
	void activeMainUpgradePhase(){
		Anchor_UI_Item_Select_Phase.SetActive(false);
		Anchor_UI_Upgrade_Main.SetActive(true);
		_Wep_Viwer.SetActive(false);
		UISelectGrid.SetActive(false);
		
		Anchor_UI_Upgrade_Main.animation.enabled = true;
		upgradeMainAnimation();
		isPressgoToSelection = false;
		
	}
	
	/// <summary>
	/// Shows the selection panel with only the target groups active, plays its clip, clears the
	/// transition flag and fills the grid for base weapon choice. The listed objects go to the
	/// detail controller to show or hide; GameObject.Find returns null for any of them that is
	/// inactive.
	/// </summary>
	void activeTargetSelectionPhase(){
		upgradeMrg.ShowHideUIDetail(true);
		Anchor_UI_Upgrade_Main.SetActive(false);
		Anchor_UI_Item_Select_Phase.SetActive(true);
		_Wep_Viwer.SetActive(true);
		
		UpgradeTargetSelectionPrefab.ToList().ForEach (obj => {
					obj.SetActive(true);
				});
		
		UpgradeSourceSelectionPrefab.ToList().ForEach (obj => {
					obj.SetActive(false);
				});
	
		SellSelectionPrefab.ToList().ForEach (obj => {
					obj.SetActive(false);
				});
		
		UISelectGrid.SetActive(true);		
		
		Anchor_UI_Item_Select_Phase.animation.enabled = true;
		selectionAnimation();
		isPressgoToSelection = false;	
				
		upgradeMrg.SetBaseWeaponGrid();
		List<GameObject> showHideList = new List<GameObject>();
		showHideList.Add(GameObject.Find("UI_TargetBt"));
		showHideList.Add(GameObject.Find("UI_Upgrade_Target_01"));
		showHideList.Add(GameObject.Find("UI_Upgrade_Target_02"));
		
		upgradeMrg.weponDetailController.SetShowHideList(showHideList);		
	
	}
	
	/// <summary>
	/// Like activeTargetSelectionPhase, but with only the source groups active and the grid filled
	/// for material selection.
	/// </summary>
	void activeSourceSelectionPhase(){
		Anchor_UI_Upgrade_Main.SetActive(false);
		Anchor_UI_Item_Select_Phase.SetActive(true);
		_Wep_Viwer.SetActive(true);
		upgradeMrg.ShowHideUIDetail(true);
		
		UpgradeTargetSelectionPrefab.ToList().ForEach (obj => {
					obj.SetActive(false);
				});
		
		UpgradeSourceSelectionPrefab.ToList().ForEach (obj => {
					obj.SetActive(true);
				});
				
		SellSelectionPrefab.ToList().ForEach (obj => {
					obj.SetActive(false);
				});
		
		Anchor_UI_Item_Select_Phase.animation.enabled = true;
		selectionAnimation();
	
		UISelectGrid.SetActive(true);
		
		upgradeMrg.SetBaseWeaponStuffGrid();
		
		isPressgoToSelection = false;	
			
		List<GameObject> showHideList = new List<GameObject>();
		showHideList.Add(GameObject.Find("UI_Upgrade_Source_01"));
		showHideList.Add(GameObject.Find("UI_SourcetBt"));
		
		upgradeMrg.weponDetailController.SetShowHideList(showHideList);		
	}
	
	/// <summary>
	/// Like the other selection phases, with only the sell groups active. Here the flag is cleared
	/// last, after the sell grid is filled.
	/// </summary>
	void activeSellSelectionPhase(){
		Anchor_UI_Upgrade_Main.SetActive(false);
		Anchor_UI_Item_Select_Phase.SetActive(true);
		_Wep_Viwer.SetActive(true);
		upgradeMrg.ShowHideUIDetail(true);
		
		UpgradeTargetSelectionPrefab.ToList().ForEach (obj => {
					obj.SetActive(false);
				});
		
		UpgradeSourceSelectionPrefab.ToList().ForEach (obj => {
					obj.SetActive(false);
				});
		
		SellSelectionPrefab.ToList().ForEach (obj => {
					obj.SetActive(true);
				});
		
		UISelectGrid.SetActive(true);
		
		Anchor_UI_Item_Select_Phase.animation.enabled = true;
		selectionAnimation();
		
		List<GameObject> showHideList = new List<GameObject>();
		showHideList.Add(GameObject.Find("UI_Upgrade_Sell_01"));
		showHideList.Add(GameObject.Find("UI_SellBt"));
		
		upgradeMrg.weponDetailController.SetShowHideList(showHideList);
				
		upgradeMrg.SetSellGrid();
		isPressgoToSelection = false;			
	}
	
	/// <summary>
	/// Shows the upgrade tab groups, hides the sell groups and has UpGradManager switch to the
	/// upgrade tab.
	/// </summary>
	void upGradeTab(){
		
		SellTabPrefab.ToList().ForEach (obj => {
					obj.SetActive(false);
				});
		UpgradeTabPrefab.ToList().ForEach (obj => {
					obj.SetActive(true);
				});
		upgradeMrg.SetEnchanceTab();
	}
	
	void sellTab(){
	
			SellTabPrefab.ToList().ForEach (obj => {
					obj.SetActive(true);
				});
					
			UpgradeTabPrefab.ToList().ForEach (obj => {
					obj.SetActive(false);
				});
			upgradeMrg.SetSellTab();
	}
	
	/// <summary>
	/// Plays Select_Phase_Active backwards from its last frame and is called whenever the main
	/// panel is shown. UpgradeConfirmListener plays the same clip forward before the scene change.
	/// </summary>
	void upgradeMainAnimation(){
		Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].speed = -1;
		Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].time = Anchor_UI_Upgrade_Main.animation["Select_Phase_Active"].length ;
		Anchor_UI_Upgrade_Main.animation.Play("Select_Phase_Active");
	}
	
	/// <summary>
	/// Plays Select_Phase_InActive backwards from its last frame whenever a selection phase opens.
	/// SelectBtnProc waits for this same clip when leaving the selection panel.
	/// </summary>
	void selectionAnimation(){
		Anchor_UI_Item_Select_Phase.animation["Select_Phase_InActive"].speed = -1;
		Anchor_UI_Item_Select_Phase.animation["Select_Phase_InActive"].time = Anchor_UI_Item_Select_Phase.animation["Select_Phase_InActive"].length ;
		Anchor_UI_Item_Select_Phase.animation.Play("Select_Phase_InActive");
	}
	
}
