/*
 * Builds the detail screen for one collection entry, using the CollectionSheetData held in
 * QueryDataManager.collectDetailScendData. Start indexes tagged UI objects and buttons by name,
 * fills labels, icons and reward slots, then places a 3D model per weapon on numbered anchors,
 * darkened when not yet collected. Button presses go through one handler that dispatches on the
 * object name: opening the weapon viewer slides the 2D panel and weapon anchor via springs,
 * claiming the reward sends a server request whose reply updates the reward state and shows a
 * popup, and other buttons change scene.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class CollectionDetailManager : MonoBehaviour {
	
	/// <summary>
	/// Label colors for weapon names in the item list: yellow for collected weapons, gray for the
	/// rest.
	/// </summary>
	public Color gray = new Color(0.46f, 0.46f, 0.46f, 1.0f);
	public Color yellow = new Color(0.9f, 0.83f, 0.22f, 1.0f);
	
	/// <summary>
	/// Main 3D weapon objects created by UISet3DWepon, in WepList order.
	/// </summary>
	List<GameObject> CollectWeapon = new List<GameObject>();
	
	/// <summary>
	/// Objects tagged "element" and "bt_element", keyed by GameObject name; every lookup below
	/// fails with KeyNotFoundException if a named object is absent from the scene.
	/// </summary>
	Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
	
	/// <summary>
	/// Entry being shown, read once in Start; the weapon and reward lists drive every loop in this
	/// class.
	/// </summary>
	CollectionSheetData CollectInfo;
	
	/// <summary>
	/// Z rotation and local Z position applied to the main (Left) and sub (Right) model of a weapon
	/// whose Wep3DName_2 contains "twin".
	/// </summary>
	public float Left_ZRotation_TwinWep;
	public float Right_ZRotation_TwinWep;
	public float Left_ZPosition_TwinWep;
	public float Right_ZPosition_TwinWep;
	
	public WeaponViewerForCollected wep_viewer;
	
	
	/// <summary>
	/// Spring targets for sliding the 2D panel and the weapon anchor when the weapon viewer opens
	/// and closes.
	/// </summary>
	public SpringPosition Anchor_2D_All;
	public SpringPosition Anchor_Wep_Collected;
	
	/// <summary>
	/// Popup made by MakeRewardPop, kept so OnCloseItemRewardPop can destroy it.
	/// </summary>
	GameObject RewardPop;
		
	// Use this for initialization
	void Start () {
		Extensions.SetScreenAndAudioController();
		
		// With no current scene recorded, this scene registers itself and stores test data, so it
		// can run without coming from the collection list.
		if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE) {
			SceneManager.SetCurrentScene(SCENE_INFO.COLLECTION_DETAIL);
			SceneManager.SetData(SCENE_INFO.COLLECTION_DETAIL, "testData", "8001");
		}
		
		CollectInfo = QueryDataManager.collectDetailScendData.collectInfo;
		
		// RegistBtn and GetUIElementList must fill BtnObj and UIElementDic before SetUI and
		// UISet3DWepon, which read both by name.
		WeaponManager.Instance.SetWeaponManager();
		RegistBtn();
		GetUIElementList();
		SetUI();
		UISet3DWepon();
	}
	
	/// <summary>
	/// Anchor names combine the type prefix with a 1-based weapon index: for an AType entry, the
	/// third weapon loads under "A_WepAnchor3". If Anchor_Type is neither type, the prefix stays
	/// null and the names become "1", "2", and so on.
	/// </summary>
	private void UISet3DWepon() {
		string TargetAnchorName = null;
		
		if(CollectInfo.Anchor_Type == CollectAnchorType.AType) {
			TargetAnchorName = "A_WepAnchor";
		}else if(CollectInfo.Anchor_Type == CollectAnchorType.BType) {
			TargetAnchorName		= "B_WepAnchor";	
		}
		
		GameObject Clone_Master = GameObject.Find("Anchor_wep_1");
		
		int loop_idx = 1;
		// One model per weapon, plus a sub model for non-bow weapons, all parented to the same
		// anchor.
		CollectInfo.WepList.ForEach(obj => {
			
			string targetAnchor = string.Format("{0}{1}", TargetAnchorName, loop_idx);
			
			GameObject Weapon3dObject = null;
			GameObject Weapon3dObject_2 = null;
			
			// The loader callbacks assign the local variables that the twin, darkening and list
			// steps below then read.
			LoadAB.Instance.Set3DWepFor2DNoneAB(obj.wepInfo, 1, obj.isTermKira, Weapon3dObject, UIElementDic[targetAnchor], (wep_obj) => {
				Weapon3dObject = wep_obj;
			});
			
			if(obj.wepInfo.weaponType != WeaponType.BOW) {
				LoadAB.Instance.Set3DWepFor2DNoneSubAB(obj.wepInfo, 1, obj.isTermKira, Weapon3dObject_2, UIElementDic[targetAnchor], (wep_obj) => {
					Weapon3dObject_2 = wep_obj;
				});
			}
			
			
			// Twin weapons are spread by rotating each model around Z and moving it along local Z,
			// using the Left values for the main model and the Right values for the sub model.
			if(obj.wepInfo.Wep3DName_2.Contains("twin")) {
				
				Weapon3dObject.transform.Rotate(new Vector3(Weapon3dObject.transform.localRotation.x, Weapon3dObject.transform.localRotation.y, Left_ZRotation_TwinWep));
				Weapon3dObject.transform.localPosition = new Vector3(Weapon3dObject.transform.localPosition.x, Weapon3dObject.transform.localPosition.y, Left_ZPosition_TwinWep);

				Weapon3dObject_2.transform.Rotate(new Vector3(Weapon3dObject_2.transform.localRotation.x, Weapon3dObject_2.transform.localRotation.y, Right_ZRotation_TwinWep));
				Weapon3dObject_2.transform.localPosition = new Vector3(Weapon3dObject_2.transform.localPosition.x, Weapon3dObject_2.transform.localPosition.y, Right_ZPosition_TwinWep);
			}
			
			
			// Uncollected weapons show as black silhouettes. Setting renderer.material gives each
			// renderer its own material instance, so the black does not reach other objects that
			// share the asset.
			if(obj.isCollected == false) {
				
				var SkinnedMeshList = Weapon3dObject.GetComponentsInChildren<SkinnedMeshRenderer>();
				
				SkinnedMeshList.ToList().ForEach(obj_skin => {
					obj_skin.material.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
				});
				
				var MeshList = Weapon3dObject.GetComponentsInChildren<MeshRenderer>();
				MeshList.ToList().ForEach(obj_skin => {
					obj_skin.material.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
				});
				
				if(Weapon3dObject_2 != null) {
					var SkinnedMeshList_2 = Weapon3dObject_2.GetComponentsInChildren<SkinnedMeshRenderer>();
				
					SkinnedMeshList_2.ToList().ForEach(obj_skin => {
						obj_skin.material.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					});
					
					var MeshList_2 = Weapon3dObject_2.GetComponentsInChildren<MeshRenderer>();
					MeshList_2.ToList().ForEach(obj_skin => {
						obj_skin.material.color = new Color(0.0f, 0.0f, 0.0f, 1.0f);
					});
				}
			}
		
			// Only the main model is stored; sub models are not tracked in CollectWeapon.
			CollectWeapon.Add(Weapon3dObject);
			
			loop_idx++;
		}); //ForEach
		
	}

	/// <summary>
	/// Dictionary.Add throws if two tagged objects share a name.
	/// </summary>
	void GetUIElementList() {
		
		var elementList = GameObject.FindGameObjectsWithTag("element");
		
		elementList.ToList().ForEach(obj => {
			UIElementDic.Add(obj.name, obj);
		});
	}
	
	void SetUI() {
		
		UISprite sprColleteIcon = UIElementDic["Collect_Icon"].GetComponent<UISprite>();
		sprColleteIcon.SpriteChage(CollectInfo.Icon_SprName);
		
		string collectNumber = null;
		
		// Pads the id to three digits: 7 becomes "007", 42 becomes "042", and 123 or more is shown
		// unchanged.
		if(CollectInfo.ui_id < 10) {
			collectNumber = string.Format("00{0}", CollectInfo.ui_id);
		}else if(CollectInfo.ui_id < 100) {
			collectNumber = string.Format("0{0}", CollectInfo.ui_id);
		} else {
			collectNumber = string.Format("{0}", CollectInfo.ui_id);
		}
		
		
		
		UIElementDic["Collect_Num"].GetComponent<UILabel>().text	= collectNumber;
		
		// Story view and Facebook posting are disabled until the entry is collected; the post
		// button is also hidden when the lobby flag is off.
		if(QueryDataManager.collectDetailScendData.isCollected == false) {
			BtnObj["BT_StoryView"].GetComponent<UIButton>().isEnabled = false;
			BtnObj["BT_FaceBook_Post"].GetComponent<UIButton>().isEnabled = false;
		}
		
		if(QueryDataManager.lobbyData.OnFaceBookPost == false) {
			BtnObj["BT_FaceBook_Post"].SetActive(false);
		}
		
		UIElementDic["Collect_Name"].GetComponent<UILabel>().text	= CollectInfo.TitleName;
		UIElementDic["Collect_Notice"].GetComponent<UILabel>().text	= CollectInfo.Explain;
		
		// A collected entry gets the "Msg_Popup" background sprite and white number labels.
		if(QueryDataManager.collectDetailScendData.isCollected == true) {
			sprColleteIcon = UIElementDic["Collect_Icon_BackGround"].GetComponent<UISprite>();
			sprColleteIcon.SpriteChage("Msg_Popup");
			
			UIElementDic["Collect_Icon_NoMark"].GetComponent<UILabel>().color	= new Color(1.0f, 1.0f, 1.0f, 1.0f);
			UIElementDic["Collect_Num"].GetComponent<UILabel>().color			= new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		UISetRewardLabel();
		
		// The first reward fills the A slot (Reward_Label and the unsuffixed anchor for its type),
		// and every later reward uses the "B" anchor and Reward_LabelB. Each reward type has its
		// own anchor, such as CharFaceIconAnchor or ItemAnchor.
		bool isUseItemAAnchor = false;
		CollectInfo.RewardList.ForEach(obj => {
			
			if(obj.rewardType == ItemTypeIdx.Character) { //CharFaceIconAnchor
				CharacterInfoSheet charinfo = obj.charinfo;
				string reward_label 		= string.Format("x {0}", obj.rewardItemcnt);
				
				if(isUseItemAAnchor == false) {
					isUseItemAAnchor = true;
					LoadAB.Instance.LoadCharFaceIcon(charinfo, UIElementDic["CharFaceIconAnchor"]);
					UIElementDic["Reward_Label"].GetComponent<UILabel>().text = reward_label;
				}else {
					LoadAB.Instance.LoadCharFaceIcon(charinfo, UIElementDic["CharFaceIconAnchorB"]);
					UIElementDic["Reward_LabelB"].GetComponent<UILabel>().text = reward_label;
				}
				
			} else if(obj.rewardType == ItemTypeIdx.GameItem || obj.rewardType == ItemTypeIdx.EventItem || obj.rewardType == ItemTypeIdx.BoxItem) {
				ItemSheet itemInfo = obj.itemInfo;
				
				string reward_label 		= string.Format("x {0}", obj.rewardItemcnt);
				
				if(isUseItemAAnchor == false) {
					isUseItemAAnchor = true;
					LoadAB.Instance.LoadItemIcon(itemInfo, UIElementDic["ItemAnchor"]);
					UIElementDic["Reward_Label"].GetComponent<UILabel>().text = reward_label;
				}else {
					LoadAB.Instance.LoadItemIcon(itemInfo, UIElementDic["ItemAnchorB"]);
					UIElementDic["Reward_LabelB"].GetComponent<UILabel>().text = reward_label;
				}
				
			} else if(obj.rewardType == ItemTypeIdx.Spirite) {
				SpiriteInfo spirite_info = obj.spirite_info;
				
				var spriteType = Extensions.GetSpiriteNameByType(SpiritType.Wind, spirite_info);
				
				string reward_label 		= string.Format("x {0}", obj.rewardItemcnt);
				
				if(isUseItemAAnchor == false) {
					isUseItemAAnchor = true;
					
					LoadAB.Instance.LoadSpiriteGod(spirite_info.assetBundleName, spriteType, UIElementDic["SprItemAnchor"]);
					
					UIElementDic["Reward_Label"].GetComponent<UILabel>().text = reward_label;
				}else {
					LoadAB.Instance.LoadSpiriteGod(spirite_info.assetBundleName, spriteType, UIElementDic["SprItemAnchorB"]);
					UIElementDic["Reward_LabelB"].GetComponent<UILabel>().text = reward_label;
				}
				
			} else if(obj.rewardType == ItemTypeIdx.Weapon_Legendry) {
				Weapon wepinfo = obj.WeaponInfo;
								
				string reward_label 		= string.Format("x {0}", obj.rewardItemcnt);
				
				GameObject wepObj = null;
				
				if(isUseItemAAnchor == false) {
					isUseItemAAnchor = true;
					
					wepObj = Extensions.SetWepIcon(wepinfo, UIElementDic["WepItemAnchor"], false, false, true, true, false, true, 1, true);
					UIElementDic["Reward_Label"].GetComponent<UILabel>().text = reward_label;
				}else {
				 	wepObj = Extensions.SetWepIcon(wepinfo, UIElementDic["WepItemAnchorB"], false, false, true, true, false, true, 1, true);
					UIElementDic["Reward_LabelB"].GetComponent<UILabel>().text = reward_label;
				}
				
				// The weapon icon's collider is turned off so the reward icon does not take
				// clicks.
				wepObj.GetComponent<BoxCollider>().enabled = false;
				
			} else if(obj.rewardType == ItemTypeIdx.Weapon || obj.rewardType == ItemTypeIdx.Weapon_Legendry) {
				Weapon wepinfo = obj.WeaponInfo;
				GameObject wepObj = null;
				
				string reward_label 		= string.Format("x {0}", obj.rewardItemcnt);
				
				// Marks a Weapon_Legendry reward so SetWepIcon receives it as its last argument.
				bool isTermKira = obj.rewardType == ItemTypeIdx.Weapon_Legendry ? true : false;

				if(isUseItemAAnchor == false) {
					isUseItemAAnchor = true;
					wepObj = Extensions.SetWepIcon(wepinfo, UIElementDic["WepItemAnchor"], false, false, true, true, false, true, 1, isTermKira);
					UIElementDic["Reward_Label"].GetComponent<UILabel>().text = reward_label;
				}else {
					wepObj = Extensions.SetWepIcon(wepinfo, UIElementDic["WepItemAnchorB"], false, false, true, true, false, true, 1, isTermKira);
					UIElementDic["Reward_LabelB"].GetComponent<UILabel>().text = reward_label;
				}
				
				wepObj.GetComponent<BoxCollider>().enabled = false;
			}
			//ForEach
		});

		
		
		// All list slots of the entry's type are hidden first, seven for AType and six for BType,
		// and the other type's panel is turned off. The WepList loop then shows one slot per
		// weapon in order, so an AType entry with four weapons leaves A_Anchor_Item_5 to 7 hidden.
		int loop_idx = 1;
		
		string targetLabelTempletName 			= null;
		string targetLabelAnchorTempletName	= null;
		
		if(CollectInfo.Anchor_Type == CollectAnchorType.AType) {
			UIElementDic["BType_Anchor_ItemPannel"].SetActive(false);
			targetLabelTempletName			= "A_Item_";
			targetLabelAnchorTempletName 	= "A_Anchor_Item_";
			
			var loop_max = 7;
			for(int idx=0;idx<loop_max;idx++) {
				string targetLabelAnchorName		= string.Format("{0}{1}", targetLabelAnchorTempletName, idx + 1); //A_Anchor_Item_1
				UIElementDic[targetLabelAnchorName].SetActive(false);
			}
			
			
		}else if(CollectInfo.Anchor_Type == CollectAnchorType.BType) {
			UIElementDic["AType_Anchor_ItemPannel"].SetActive(false);
			targetLabelTempletName			= "B_Item_";
			targetLabelAnchorTempletName 	= "B_Anchor_Item_";
			var loop_max = 6;
			
			for(int idx=0;idx<loop_max;idx++) {
				string targetLabelAnchorName		= string.Format("{0}{1}", targetLabelAnchorTempletName, idx + 1); //B_Anchor_Item_1
				UIElementDic[targetLabelAnchorName].SetActive(false);
			}
		}
		
		CollectInfo.WepList.ForEach(obj => {
			string wepLabelName			= string.Format("{0}{1}", targetLabelTempletName, 		loop_idx);
			string wepLabelAnchorName	= string.Format("{0}{1}", targetLabelAnchorTempletName, loop_idx);
			
			UIElementDic[wepLabelAnchorName].SetActive(true);
			
			UIElementDic[wepLabelName].GetComponent<UILabel>().text = obj.wepInfo.name;
			
			if(obj.isCollected) {
				UIElementDic[wepLabelName].GetComponent<UILabel>().color = yellow;
			} else {
				UIElementDic[wepLabelName].GetComponent<UILabel>().color = gray;
			}
			
			loop_idx++;
		});
	} //SetUI
		
	/// <summary>
	/// Called from SetUI and again after a successful claim. EXIST_REWARD shows the receive text.
	/// Any other state hides the reward mark, disables the claim button and shows either the
	/// finished text (REWARDED) or the not-enough-items text.
	/// </summary>
	private void UISetRewardLabel () {
		if (QueryDataManager.collectDetailScendData.RewardState == CollectRewardState.EXIST_REWARD) {
			UIElementDic["Recevie_Reward_Label"].GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_RECEIVE_REWARD);
			UIElementDic["Collect_State_Label"].SetActive(false); 
		} else {
			UIElementDic["RewardMark"].SetActive(false);
			BtnObj["BT_Collect_State"].GetComponent<UIButton>().enabled = false;
			UIElementDic["Collect_State_Label"].SetActive(true); 
			UIElementDic["Recevie_Reward_Label"].SetActive(false); 
			
			if (QueryDataManager.collectDetailScendData.RewardState == CollectRewardState.REWARDED) {
				UIElementDic["Collect_State_Label"].GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABE_FINSH_REWARD);
			} else {
				UIElementDic["Collect_State_Label"].GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_NOT_ENOUGH_COLLECT_ITEM);
			}
		}
	}
	
	/// <summary>
	/// Every "bt_element" object is stored by name and gets BtnRunAction on press.
	/// BTMoveBackCollectFront is also passed to AppExitForAndroid, so that route and BT_TEMPBACK
	/// both return to the collection scene.
	/// </summary>
	private void RegistBtn () {
		var btnList = GameObject.FindGameObjectsWithTag("bt_element");
		
		btnList.ToList().ForEach(obj => {
			BtnObj.Add(obj.name, obj);
			UIEventListener.Get(obj).onPress	+= BtnRunAction;
		});
		
		AppExitForAndroid.SetOnMainBackBtn(BTMoveBackCollectFront);
	}
	
	/// <summary>
	/// The handler acts on press-down only; release events, where isPress is false, return at once.
	/// </summary>
	private void BtnRunAction (GameObject go, bool isPress) {
		if (isPress == false) {
			return;
		}

		var objName = go.name;

		// Names not matched here go to CheckWepViewBtn, which parses list-slot buttons.
		switch (objName) {
		case "BT_TEMPBACK":
			BTMoveBackCollectFront();
			break;
		case "BT_Collect_State":
			BtnCollectState();
			break;
		case "BT_FaceBook_Post":
			BtnFaceBookPost();
			break;
		case "BT_StoryView":
			BtnMoveScenarioScene();
			break;
		default:
			CheckWepViewBtn(objName);
			break;
		}
	}
	
	/// <summary>
	/// The button name ends in the 1-based slot number: "Btn_AItem_3" gives index 2 into WepList.
	/// The legendary flag is copied onto the Weapon object before the viewer opens.
	/// </summary>
	private void CheckWepViewBtn(string name) {
		if(name.Contains("Btn_AItem")) {
			var number = name.Replace("Btn_AItem_", string.Empty);
			int idx = Convert.ToInt32(number) - 1;
			
			Weapon wepinfo = CollectInfo.WepList[idx].wepInfo;
			wepinfo.TempisLegendry = CollectInfo.WepList[idx].isTermKira;
			wep_viewer.wepViewer(wepinfo, CollectInfo.WepList[idx].isCollected, OnWepViewerClose);
		}else if(name.Contains("Btn_BItem")) {
			var number = name.Replace("Btn_BItem_", string.Empty);
			int idx = Convert.ToInt32(number) - 1;
			Weapon wepinfo = CollectInfo.WepList[idx].wepInfo;
			wepinfo.TempisLegendry = CollectInfo.WepList[idx].isTermKira;
			wep_viewer.wepViewer(wepinfo, CollectInfo.WepList[idx].isCollected, OnWepViewerClose);
		}
		
		// The 2D panel slides to x 800 and the weapon anchor to x 3 while the viewer is open;
		// OnWepViewerClose springs them back to 0 and 1.
		Anchor_2D_All.enabled					= true;
		Anchor_2D_All.target					= new Vector3(800.0f, 0.0f, 0.0f);
		
		Anchor_Wep_Collected.enabled			= true;
		Anchor_Wep_Collected.target				= new Vector3(3.0f, 0.0f, 0.0f);
		
		
	}
	
	void OnWepViewerClose() {
		
		Anchor_2D_All.enabled				= true;
		Anchor_2D_All.target				= new Vector3(0.0f, 0.0f, 0.0f);
		
		Anchor_Wep_Collected.enabled		= true;
		Anchor_Wep_Collected.target			= new Vector3(1.0f, 0.0f, 0.0f);
	}
	
	/// <summary>
	/// Sets the static ScenarioManager fields and builds the collection scenario list before
	/// storing play data and switching scenes, so the scenario scene runs this entry's
	/// CollectionScenario_Idx.
	/// </summary>
	private void BtnMoveScenarioScene () {
		int playTargetIdx	= CollectInfo.CollectionScenario_Idx;
		
		ScenarioManager.runType = ScenearioRunType.CcollectionScenario;
		ScenarioManager.CollectionDataKey = QueryDataManager.collectDetailScendData.unique_idx;
		
		DataManager.MakeCollectionScenarioList();
		QueryDataManager.scanrioPlayData.SetScanarioPlaySceneData(playTargetIdx, 20000, false);
		MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.SCENARIO_LOCAL_PLAYED_PLAY);
	}
	
	private void BTMoveBackCollectFront() {
		MoveSceneCtrl.Instance.MoveDirectScene(SCENE_INFO.COLLECTION);
	}
	
	/// <summary>
	/// A request is sent only while a reward is waiting. It posts the entry's unique_idx as "idx",
	/// and ReqCollectItemReward handles the reply. The sound plays when the request is sent, before
	/// any reply.
	/// </summary>
	private void BtnCollectState() {
		if (QueryDataManager.collectDetailScendData.RewardState == CollectRewardState.EXIST_REWARD) {
			var param = new SimpleJSON.JSONClass();
			
			string uniqueIdx	= QueryDataManager.collectDetailScendData.unique_idx.ToString();
			
			param.Add("idx", 				uniqueIdx);
			
			var wwwForm = MakeProtocol.MakeData(HttpProtocol.Collection_Reward_Item_Req, param);
			SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Collection_Reward_Item_Req, ReqCollectItemReward, wwwForm, true);
			AudioController.PlayEx(SoundNameExtern.get_item_b);
		}		
	}
	
	private void BtnFaceBookPost() {
		FaceBookManager.Instance.PostingCollectedStory(QueryDataManager.collectDetailScendData.collectInfo);
	}
	
	private void ReqCollectItemReward (string wwwText) {
		var jsonNode = Extensions.GetJSJONData(wwwText);
		int status = Extensions.GetRevStatus(jsonNode);
		
		// Status 100 means the reward was granted. The matching entry in the collection front list
		// is cleared so the front screen agrees, the state becomes REWARDED, the labels are
		// refreshed and the popup is shown. Statuses 400, 401 and 402 show warnings, and any other
		// status does nothing.
		if(status == 100) {
			
			CollectFrontData target_collectItem = QueryDataManager.collectSceneData.CollectFrontList.Find (obj => obj.unique_idx == CollectInfo.unique_idx);
			
			target_collectItem.isExistReward = false;
			QueryDataManager.collectDetailScendData.RewardState	= CollectRewardState.REWARDED;
			
			UISetRewardLabel();
			MakeRewardPop();
			//아이템 보상 보여줌..
		} else if(status == 400) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_COLLECT_ERR_REWARDED, MSG_POP_TYPE.Warning);
		} else if(status == 401) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_COLLECT_ERR_NO_EXIST_REWARD, MSG_POP_TYPE.Warning);
		}else if(status == 402) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_COLLECT_ERR_HAVE_ITEM_OVER, MSG_POP_TYPE.Warning);
		}
	
	}
	
	/// <summary>
	/// One reward uses the single-item popup (RewardPopUpB) and two use RewardPopUpA with both
	/// rewards. Any other count shows no popup.
	/// </summary>
	private void MakeRewardPop () {
		if (CollectInfo.RewardList.Count == 1) {
			RewardPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/RewardPopUpB", PopUpSeq.seq_2, true);
			
			RewardPop.GetComponent<MsgPop>().MakeRewardPop(CollectInfo.RewardList[0], null, 1.0f, OnCloseItemRewardPop);
		} else if (CollectInfo.RewardList.Count == 2) {
			RewardPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/RewardPopUpA", PopUpSeq.seq_2, true);
			
			RewardPop.GetComponent<MsgPop>().MakeRewardPop(CollectInfo.RewardList[0], CollectInfo.RewardList[1], 1.0f, OnCloseItemRewardPop);
		}
	}
	
	/// <summary>
	/// The popup's close callback destroys the object stored in RewardPop.
	/// </summary>
	private void OnCloseItemRewardPop () {
		DestroyObject(RewardPop);
	}
}
