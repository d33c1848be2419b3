/*
 * Builds the raid monster list screen from QueryDataManager.MonListData and handles its buttons,
 * row taps and reward popups. Start indexes tagged UI objects by name, fills the point label and
 * the receive-all buttons, then creates one row per list entry, stacks the rows and tweens the
 * scroll view to the saved static LocalPosition. Tapping a row asks the server for either the
 * battle-ready or the battle-history scene, and the scroll position is stored before the rows
 * animate out. Receive-all posts a reward request, queues the returned rewards in
 * QueryDataManager.MonClearRewardList and shows them one popup at a time, with each popup's close
 * callback opening the next.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class RaidMonsterListManager : MonoBehaviour {
		public GameObject PannelWindow;
    public GameObject LobbyPopupAnchor;
    public UIGrid grid;
    /// <summary>
    /// WarKey of the last tapped row, set in OnBtnDetail and used both to find its list entry and
    /// to build the request body.
    /// </summary>
    private int select_item_warKey;
    /// <summary>
    /// Rows in the same order as listData, so index i matches listData[i]; used for stacking,
    /// hiding reward marks and the out animations.
    /// </summary>
    private List<GameObject> MonsterListGameObject = new List<GameObject>();
    /// <summary>
    /// Objects tagged "element", keyed by GameObject name; Add throws if two tagged objects share a
    /// name, and lookups throw if a name is absent.
    /// </summary>
    private Dictionary<string, GameObject> ElementListDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Objects tagged "bt_element", keyed by name the same way, so UISetBtn and the reward handlers
    /// can toggle buttons by name.
    /// </summary>
    private Dictionary<string, GameObject> BtnObjDic = new Dictionary<string, GameObject>();
    public static FriendListState state;
    public GameObject ClippedView;
    public UIPanel GridPanel;
    private Vector3 GridCenter = Vector3.zero;
    public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;
    /// <summary>
    /// The local position ClippedView jumps to before SetInitcuq tweens it to the saved y.
    /// </summary>
    public Vector3 GridStartPos = new Vector3(0f, -300f, 0f);
    /// <summary>
    /// Static, so it outlives this scene; set from the scroll view when leaving for battle ready or
    /// history, and reset to zero when leaving for the buddy list.
    /// </summary>
    public static Vector3 LocalPosition = Vector3.zero;
    /// <summary>
    /// Panel clip range as loaded, captured in Start before GridMake; SetInitcuq restores it and
    /// OncompleteTweenInitCuq offsets its y.
    /// </summary>
    private Vector4 ClipRangeBackUp = Vector4.zero;
	
		void Start () {
				Extensions.SetScreenAndAudioController ();
            // When no scene is registered as current, SELECTMONSTER is registered with a literal
            // data string so the screen can run on its own.
            if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
            {
                SceneManager.SetCurrentScene(SCENE_INFO.SELECTMONSTER, null);
                SceneManager.SetData(SCENE_INFO.SELECTMONSTER, "testData");
            }
				// The two lookup dictionaries must be filled before UISetElement and UISetBtn,
				// which read them by name.
				GetElementList ();
        RegistBtn();
        WeaponManager.Instance.SetWeaponManager();
				UISetElement ();
				UISetBtn ();
				// Backed up before GridMake because SetInitcuq writes clipRange.
				ClipRangeBackUp = GridPanel.clipRange;
				GridMake ();
        LeadBoardWithAchievements.Instance.ReportScoreBoard(LeadBoardType.Cooperation, QueryDataManager.MonListData.BattlePoint);

    }

    /// <summary>
    /// For each list entry, a row prefab is created under the object named "UIGrid", its keys are
    /// copied into ItemStorage and its click is routed to OnBtnDetail; then every descendant is
    /// matched by name and filled from that entry.
    /// </summary>
    private void MakeMonsterListDataItem()
    {
			string ResFile = "Prefabs/CommUI/Base_SelectMonster";
			GameObject ParentObj = GameObject.Find("UIGrid");
			for(int i = 0; i < QueryDataManager.MonListData.listData.Count; i++)
			{
					GameObject ItemObj = Extensions.AddChildToParentTypeNGUI (ResFile, ParentObj);
					ItemObj.name = string.Format ("MonsterList_{0}", i);
					ItemObj.GetComponent<ItemStorage> ().monKey = QueryDataManager.MonListData.listData[i].monsterKey;
					ItemObj.GetComponent<ItemStorage> ().WarKey = QueryDataManager.MonListData.listData[i].WarKey;
					ItemObj.GetComponent<ItemStorage> ().ItemName = QueryDataManager.MonListData.listData[i].monsterKey.ToString ();
					// Includes the row's own transform; with no includeInactive argument, children
					// already inactive in the prefab are not visited.
					Transform []Objchild = ItemObj.GetComponentsInChildren<Transform> ();
					GTouchListener itemevent = ItemObj.GetComponent<GTouchListener> ();
					itemevent.OnClickEvt += new GTouchListener.EventHandlerClick (OnBtnDetail);

					foreach (Transform tr in Objchild) {
							if (tr.name.Equals ("Anchor_BuddyChr")) {
									GameObject CharFaceIcon = LoadAB.Instance.LoadCharFaceIcon(QueryDataManager.MonListData.listData [i].charinfo, tr.gameObject);
									CharFaceIcon.name = string.Format ("char_icon_{0}", QueryDataManager.MonListData.listData [i].charinfo.index);
							} else if (tr.name.Equals ("Spr_Friend_point")) {
									if (!GPlayer.GameNickName.Equals (QueryDataManager.MonListData.listData [i].player_name)) {
											// The sprite name is the rating plus one, e.g. rating
											// 2 gives "3_Buddy"; the heart is hidden on the
											// player's own entry, matched by nickname.
											int friendpoint = ((int)QueryDataManager.MonListData.listData [i].friendRating + 1);
											string hearticon = string.Format ("{0}_Buddy", friendpoint);
											UISprite hearticonurl = tr.GetComponent<UISprite> ();
											Extensions.SpriteChage (hearticonurl, hearticon);

									} else {
											tr.gameObject.SetActive (false);
									}

							} else if (tr.name.Equals ("Anchor_BuddyPoint")) {
									// A rating of 0 stops the heart's scale tween.
									if ((int)QueryDataManager.MonListData.listData [i].friendRating == 0) {
											tr.GetComponent<TweenScale> ().enabled = false;
									}

							} else if (tr.name.Equals ("Wep_Icon_Anchor")) {
									Weapon Wep = QueryDataManager.MonListData.listData [i].WeaponInfo;
									Extensions.SetWepIcon (Wep, tr.gameObject, star : false, Txt : false, BG: false, IsLock: false,IsEncounter: false, setGradePlus: QueryDataManager.MonListData.listData [i].weplv, _isLegendary : QueryDataManager.MonListData.listData [i].isLegendry);

							} else if (tr.name.Equals ("IsPoison")) {
									if(!QueryDataManager.MonListData.listData [i].isuseposioncapsule){
											tr.gameObject.SetActive (false);
									}
							} else if (tr.name.Equals ("LV_Label")) {
									tr.GetComponent<UILabel> ().text = string.Format ("Lv. {0}", QueryDataManager.MonListData.listData [i].player_lv);
							} else if (tr.name.Equals ("Name_Label")) {
									tr.GetComponent<UILabel> ().text = QueryDataManager.MonListData.listData [i].player_name.ToString ();

							} else if (tr.name.Equals ("Time_Label")) {
									// Appear time, two spaces, then the localized found text.
									string time = string.Format ("{0}  {1}",QueryDataManager.MonListData.listData [i].mon_appear_time, EtcTextManager.GetEtcText(InfoText.LABEL_MON_FIND));
									tr.GetComponent<UILabel> ().text = time;
							} else if (tr.name.Equals ("Monster_Label")) {
									string mon= string.Format ("{0} Lv.{1}",QueryDataManager.MonListData.listData [i].mon_name, QueryDataManager.MonListData.listData [i].mon_lv);
									tr.GetComponent<UILabel> ().text = mon;
							} else if (tr.name.Equals ("Hit_Label")) {
									tr.GetComponent<UILabel> ().text = QueryDataManager.MonListData.listData [i].hit_count.ToString ();
							} else if (tr.name.Equals ("Reward_Mark")) {
									bool _enable = QueryDataManager.MonListData.listData [i].isReward;
									tr.gameObject.SetActive (_enable);
							} else if (tr.name.Equals ("BattleResult_Label")) {
									// Shows win or lose text and hides the label for any other
									// battle state.
									if (QueryDataManager.MonListData.listData [i].battle_state == BattleState.Battle_win) {
											//win
											tr.GetComponent<UILabel> ().text = EtcTextManager.GetEtcText (InfoText.LABEL_WIN);
									} else if (QueryDataManager.MonListData.listData [i].battle_state == BattleState.Battle_lose) {
											//lose
											tr.GetComponent<UILabel> ().text = EtcTextManager.GetEtcText (InfoText.LABEL_LOSE);
									} else {
											tr.gameObject.SetActive (false);
									}
							} else if (tr.name.Equals ("Battling_Label")) {
									// The start-battle text appears only for entries not yet
									// fought; other states hide it.
									if (QueryDataManager.MonListData.listData [i].battle_state == BattleState.None) {
											//none battling
											tr.GetComponent<UILabel> ().text = EtcTextManager.GetEtcText (InfoText.LABEL_BATTLE_START);
									} else {
											tr.gameObject.SetActive (false);
									}
							}
					}

					MonsterListGameObject.Add(ItemObj);

			}

    }

  /// <summary>
  /// Fills ElementListDic from every object tagged "element".
  /// </summary>
  private void GetElementList()
  {
		GameObject[] ElementObjlist = GameObject.FindGameObjectsWithTag("element");
		ElementObjlist.ToList().ForEach(obj => ElementListDic.Add(obj.name, obj));
	}

	private void UISetElement()
  {
		//Point
		ElementListDic ["Point_Label"].GetComponent<UILabel> ().text = QueryDataManager.MonListData.BattlePoint.ToString();
	}

	/// <summary>
	/// Uses the texture LoadTextureFromLocalDisk returns for the reward URL and hides the temporary
	/// image; on null it starts the SaveAndAttachTexture coroutine with both objects.
	/// </summary>
	private void SetMonsterListBanner()
  {
			string _srcName = "Banner_Attach_Image";
			string _ForDowloadLogofileName = "Temp_Attach_Image";
			DonwLoadSaveTexture dlst = ElementListDic [_srcName].AddComponent<DonwLoadSaveTexture> ();
			Texture2D _t = dlst.LoadTextureFromLocalDisk (QueryDataManager.MonListData.BattlePointReward_url);
			if (_t != null) {
					ElementListDic [_ForDowloadLogofileName].SetActive (false);
					dlst.AttachTexture(_t, ElementListDic[_srcName]);
			} else {
					StartCoroutine (dlst.SaveAndAttachTexture (QueryDataManager.MonListData.BattlePointReward_url, ElementListDic [_srcName], ElementListDic [_ForDowloadLogofileName]));
			}
	}

	/// <summary>
	/// Registers each "bt_element" object by name and routes its press events to BtnRunAction, and
	/// hooks the Android back button to MoveBackScene.
	/// </summary>
	private void RegistBtn()
  {
		GameObject[] BtnObjlist = GameObject.FindGameObjectsWithTag("bt_element");
		BtnObjlist.ToList().ForEach(obj => 
		                            {
			BtnObjDic.Add(obj.name, obj);
			UIEventListener.Get(obj).onPress += BtnRunAction;
			});
			AppExitForAndroid.SetOnMainBackBtn (MoveBackScene);
	}

	private void UISetBtn()
  {
		// Counts entries whose reward can be collected; with any such entry the active button
		// shows, and with zero the hidden-style button shows instead.
		int receivaIblecnt = QueryDataManager.MonListData.listData.Count(obj => obj.isReward == true);
		if(receivaIblecnt > 0)
    {
			BtnObjDic ["BT_ActiveReceiveAll"].SetActive (true);
			BtnObjDic ["BT_HideReceiveAll"].SetActive (false);
		}
    else
    {
			BtnObjDic ["BT_ActiveReceiveAll"].SetActive (false);
			BtnObjDic ["BT_HideReceiveAll"].SetActive (true);
		}
	}

  /// <summary>
  /// onPress fires on both press and release, so release events return early; names other than the
  /// three cases do nothing.
  /// </summary>
  private void BtnRunAction(GameObject go, bool isPress) {
    if(!isPress) return;

    switch(go.name)
    {
    case "BT_ActiveReceiveAll":
      this.ActiveReceiveAll();
      break;

    case "BT_Buddy":
      MoveFriendListScene();
      break;

    case "BT_MoveBackScene":
      this.MoveBackScene();
      break;
    }
  }

  private void MoveBackScene()
  {
		// Hands the rows to the scene loader so they can animate out before going back.
		BtnSecenLoadManager bsm = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		bsm.MoveBackScene(MonsterListGameObject, true);
	}

	void CallOutAniStartFunction(WWW result){
			Extensions.GridMoveAnimation (MonsterListGameObject);
	}

	/// <summary>
	/// Sets the buddy screen's state before requesting the move; ReqFriendListScene runs as the
	/// scene-move callback.
	/// </summary>
	void MoveFriendListScene(){
    	BtnSecenLoadManager bsm = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
    	FriendListManager.state = FriendListState.FirendList;
    	MoveSceneCtrl.Instance.ReqSceneMoveOutAni (SCENE_INFO.BUDDYLIST, bsm.PlayListOutAnimation, null, ReqFriendListScene);
  }

	/// <summary>
	/// Zeroes LocalPosition so that when this list is rebuilt SetInitcuq tweens the view to y 0,
	/// then animates the rows out.
	/// </summary>
	private void ReqFriendListScene(string wwwText){
    	//switching localposition data backup.
    	LocalPosition = Vector3.zero;
			Extensions.GridMoveAnimation (MonsterListGameObject);
  }

	private void ActiveReceiveAll(){
    // Builds the reward request with no extra fields; ReqActiveReceiveAll handles the reply.
    WWWForm form = MakeProtocol.MakeData(HttpProtocol.Monster_Raid_Reward_Req);
    SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Monster_Raid_Reward_Req, ReqActiveReceiveAll, form, true);
  }

  /// <summary>
  /// Status 100 applies the rewards and plays a sound, 400 warns that there is no reward, 401 warns
  /// that the inventory is full, and any other status does nothing; the CLIENT_ONNY server type
  /// builds rewards locally instead of parsing the reply.
  /// </summary>
  void ReqActiveReceiveAll(string wwwText) {
    SimpleJSON.JSONNode RevData = Extensions.GetJSJONData(wwwText);
    int revstate = Extensions.GetRevStatus(RevData);
    if(revstate == 100) 
    {
						if(DevSetting.serverType == ServerType.CLIENT_ONNY){
								SetGameObjectRewardMarkHideClientOnly();
						}else{
								SetGameObjectRewardMarkHide(RevData);
						}
						AudioController.PlayEx(SoundNameExtern.weapon_result);
    }
    else if(revstate == 400)
			{
					Extensions.SetPopToSetMessage (InfoText.NO_EXIST_REWARD_WEAPON, MSG_POP_TYPE.Warning);
			}
    else if(revstate == 401){
					Extensions.SetPopToSetMessage (InfoText.LABEL_MON_REWARD_NOT_ENOUGHT_INVEN, MSG_POP_TYPE.Warning);
			}
	}

	/// <summary>
	/// Hides every reward mark, swaps the buttons, clears the reward queue and refills it from the
	/// first datacnt items of data.monrewardlist.
	/// </summary>
	private void SetGameObjectRewardMarkHide(SimpleJSON.JSONNode RevData){
			MonsterListGameObject.ForEach (obj => {
					Extensions.Search(obj.transform, "Reward_Mark").gameObject.SetActive(false);
			});
			BtnObjDic ["BT_ActiveReceiveAll"].SetActive (false);
			BtnObjDic ["BT_HideReceiveAll"].SetActive (true);

			// queryData 보상_아이템 넣기.
			QueryDataManager.ClearMonClearReward();
			bool isinvenover = RevData ["data"] ["isinvenover"].AsBool;
			int datacnt = RevData ["data"] ["datacnt"].AsInt;
			for(int i = 0; i < datacnt; i++){
					MonsterClearReward mcr = new MonsterClearReward();
					int rewardtype = RevData ["data"] ["monrewardlist"] [i] ["rewardtype"].AsInt;
					int wep1index =RevData ["data"] ["monrewardlist"] [i] ["wepidx1"].AsInt;
					int wep2index =RevData ["data"] ["monrewardlist"] [i] ["wepidx2"].AsInt;
					bool wep1islegend = RevData ["data"] ["monrewardlist"] [i] ["islegend1"].AsBool;
					bool wep2islegend = RevData ["data"] ["monrewardlist"] [i] ["islegend2"].AsBool;
					MonClearRewardType type = (MonClearRewardType)rewardtype;
					mcr.setWeapon (type, wep1index, wep2index, wep1islegend, wep2islegend);
					QueryDataManager.MonClearRewardList.Add (mcr);
			}

			// When the inventory is over, one warning popup is shown and its close callback starts
			// draining the queued rewards.
			if (isinvenover) {
					GameObject popObj = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
					popObj.GetComponent<MsgPop>().setMessageAutoDel(EtcTextManager.GetEtcText(InfoText.NOT_ENOUGH_INVEN_REWARD_WEAPON), OnCloseRewardPop, MSG_POP_TYPE.Warning);
			}else {
					// Shows the first queued reward and removes it; a reward type other than the
					// two handled creates no popup but is still removed.
					MonsterClearReward mcr = QueryDataManager.MonClearRewardList [0];
					if (mcr.RewardType == MonClearRewardType.battle_help) {
							GameObject popObj = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/RewardPopUpB", PopUpSeq.seq_1, true);
							popObj.GetComponent<MsgPop> ().SetMonClearReward (mcr, popObj, OnCloseRewardPop, MSG_POP_TYPE.info);
					} else if (mcr.RewardType == MonClearRewardType.battle_mon_clear) {
							GameObject popObj = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/RewardPopUpA", PopUpSeq.seq_1, true);
							popObj.GetComponent<MsgPop> ().SetMonClearReward (mcr, popObj, OnCloseRewardPop, MSG_POP_TYPE.info);
					}
					QueryDataManager.MonClearRewardList.Remove (QueryDataManager.MonClearRewardList [0]);
			}

	}

	/// <summary>
	/// Builds rewards locally: one per weapon in getWeaponInfoArray(5), each with a random type and
	/// a second weapon drawn from the same array.
	/// </summary>
	private void SetGameObjectRewardMarkHideClientOnly(){
			MonsterListGameObject.ForEach (obj => {
					Extensions.Search(obj.transform, "Reward_Mark").gameObject.SetActive(false);
			});
			int [] testReward = WeaponManager.Instance.getWeaponInfoArray (5);
			bool isinvenover = QueryDataManager.isRewardInvenOver;
			BtnObjDic ["BT_ActiveReceiveAll"].SetActive (false);
			BtnObjDic ["BT_HideReceiveAll"].SetActive (true);
			QueryDataManager.ClearMonClearReward();
			testReward.ToList().ForEach (obj => {
					MonClearRewardType type;
					MonsterClearReward mcr = new MonsterClearReward();
					// The integer Range has an exclusive upper bound, so this yields 0 or 1 with
					// even odds.
					if (UnityEngine.Random.Range(0,2) == 0) {
							type = MonClearRewardType.battle_help;
					} else {
							type = MonClearRewardType.battle_mon_clear;
					}
					// Index in 0 to Length - 1 for the paired second weapon.
					int randum = UnityEngine.Random.Range (0, testReward.Length);
					mcr.setWeapon(type, obj, testReward[randum], true, false);
					QueryDataManager.MonClearRewardList.Add (mcr);
			});
			if (QueryDataManager.MonClearRewardList.Count > 0) {
					if (isinvenover) {
							GameObject popObj = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
							popObj.GetComponent<MsgPop> ().setMessageAutoDel (EtcTextManager.GetEtcText (InfoText.NOT_ENOUGH_INVEN_REWARD_WEAPON), OnCloseRewardPop, MSG_POP_TYPE.Warning);
					} else {
							MonsterClearReward mcr = QueryDataManager.MonClearRewardList [0];

							// Both weapons of every queued reward, with their legendary flags, are
							// passed to CheckUnLockWep.
							List<Weapon> list = new List<Weapon>();
							for(int i = 0; i < QueryDataManager.MonClearRewardList.Count; i++) {
									Weapon wep = new Weapon();
									wep = QueryDataManager.MonClearRewardList[i].WeaponInfo_1;
									wep.TempisLegendry = QueryDataManager.MonClearRewardList[i].isLegendryWep_1;
									list.Add(wep);

									wep = QueryDataManager.MonClearRewardList[i].WeaponInfo_2;
									wep.TempisLegendry = QueryDataManager.MonClearRewardList[i].isLegendryWep_2;
									list.Add(wep);
							}
							LeadBoardWithAchievements.Instance.CheckUnLockWep(list);

							if (mcr.RewardType == MonClearRewardType.battle_help) {
									GameObject popObj = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/RewardPopUpB", PopUpSeq.seq_1, true);
									popObj.GetComponent<MsgPop> ().SetMonClearReward (mcr, popObj, OnCloseRewardPop, MSG_POP_TYPE.info);
							} else if (mcr.RewardType == MonClearRewardType.battle_mon_clear) {
									GameObject popObj = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/RewardPopUpA", PopUpSeq.seq_1, true);
									popObj.GetComponent<MsgPop> ().SetMonClearReward (mcr, popObj, OnCloseRewardPop, MSG_POP_TYPE.info);
							}
							QueryDataManager.MonClearRewardList.Remove (QueryDataManager.MonClearRewardList [0]);
					}
			}else {
					//기여도가 0이라면
					Extensions.SetPopToSetMessage (InfoText.NO_EXIST_REWARD_WEAPON, MSG_POP_TYPE.Warning);
			}
	}

	/// <summary>
	/// Each reward popup passes this method as its close callback, so closing one shows and removes
	/// the next queued reward; an empty queue ends the chain.
	/// </summary>
	void OnCloseRewardPop(){
			if (QueryDataManager.MonClearRewardList.Count > 0) {
					MonsterClearReward mcr = QueryDataManager.MonClearRewardList [0];
					if (mcr.RewardType == MonClearRewardType.battle_help) {
							GameObject popObj = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/RewardPopUpB", PopUpSeq.seq_1, true);
							popObj.GetComponent<MsgPop> ().SetMonClearReward (mcr, popObj, OnCloseRewardPop, MSG_POP_TYPE.info);
					} else if (mcr.RewardType == MonClearRewardType.battle_mon_clear) {
							GameObject popObj = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/RewardPopUpA", PopUpSeq.seq_1, true);
							popObj.GetComponent<MsgPop> ().SetMonClearReward (mcr, popObj, OnCloseRewardPop, MSG_POP_TYPE.info);
					} 
					QueryDataManager.MonClearRewardList.Remove (QueryDataManager.MonClearRewardList [0]);
					AudioController.PlayEx(SoundNameExtern.weapon_result);
			}
	}

	private void BattlePointReward(){
			// Opens the battle point info web view using link_num from the list data.
			PlugInManager.Instance.SetWebView (WebViewType.BattlePoint_Info, QueryDataManager.MonListData.link_num, null);
	}


	/// <summary>
	/// Rows must exist before they are stacked, and be stacked before the view tweens in.
	/// </summary>
	private void GridMake(){
    MakeMonsterListDataItem();
    MonsterDataItemListRePosition();
    SetInitcuq();
        
	}

  /// <summary>
  /// The SpringPanel is disabled so it does not pull the view while the tween runs; the view snaps
  /// to GridStartPos with the original clip range, then moves only in y to LocalPosition.y over 0.3
  /// s.
  /// </summary>
  private void SetInitcuq()
  {
    SpringPanel PannelPotion = ClippedView.GetComponent<SpringPanel>();
    if(PannelPotion != null) PannelPotion.enabled = false;
    ClippedView.transform.localPosition = GridStartPos;
    GridPanel.clipRange = ClipRangeBackUp;
    Hashtable hs = new Hashtable();
    hs.Add("y", LocalPosition.y);
    hs.Add("islocal", true);
    hs.Add("time", 0.3f);
    hs.Add("easetype", InitGridEaseType);
    hs.Add("oncomplete", "OncompleteTweenInitCuq");
    hs.Add("onCompleteTarget", this.gameObject);
    // The same handler runs on every update and on completion, so the clip range follows the view
    // throughout.
    hs.Add("onupdate", "OncompleteTweenInitCuq");
    hs.Add("onupdatetarget", this.gameObject);
    iTween.MoveTo(ClippedView, hs);
  }
  
  /// <summary>
  /// Shifts the clip center opposite to the view's offset so the visible area stays fixed on
  /// screen; e.g. backup y 0 with the view at -300 gives clip y 300.
  /// </summary>
  private void OncompleteTweenInitCuq()
  {
    GridPanel.clipRange = new Vector4(GridPanel.clipRange.x, 
				                      ClipRangeBackUp.y - ClippedView.transform.localPosition.y, 
				                      GridPanel.clipRange.z, 
				                      GridPanel.clipRange.w);
  }
  
  /// <summary>
  /// Stacks rows downward one cell apart, keeping each row's x and z; with cellHeight 120 the rows
  /// sit at y 0, -120, -240.
  /// </summary>
  private void MonsterDataItemListRePosition()
  {
    int index = 0;
    float cellHeight = grid.cellHeight;
    for(int i=0; i<MonsterListGameObject.Count; ++i) {
      Transform MonsterListGameObject_Tr = MonsterListGameObject[i].transform;
			float localPosZ = MonsterListGameObject_Tr.localPosition.z;
      MonsterListGameObject_Tr.localPosition = new Vector3(MonsterListGameObject_Tr.localPosition.x, -cellHeight * index, localPosZ);
			index++;
    }
  }
  
  /// <summary>
  /// Replays the row's scale tween, then finds the first entry with the tapped WarKey; a row with
  /// no matching entry does nothing.
  /// </summary>
  void OnBtnDetail(GameObject obj)
  {
    	BtnSecenLoadManager bsm = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
    
    	select_item_warKey = obj.GetComponent<ItemStorage>().WarKey;
      obj.GetComponent<TweenScale>().Reset();
      obj.GetComponent<TweenScale>().enabled = true;    
    	MonsterListData Monster_StorageInfo = QueryDataManager.MonListData.listData.Find(findobj=>findobj.WarKey == select_item_warKey);
    
    	if(Monster_StorageInfo != null) {
	      // An entry not yet fought opens battle ready, and any other state opens its battle
	      // history; both requests send the WarKey as a string under "warkey".
	      if(Monster_StorageInfo.battle_state == BattleState.None) {
					JSONClass j = new JSONClass();
					string val = select_item_warKey.ToString();
					j.Add("warkey",val);
	        WWWForm form = MakeProtocol.MakeData(HttpProtocol.Mon_Battle_Ready_Req, j);
	        MoveSceneCtrl.Instance.ReqSceneMoveOutAni (SCENE_INFO.MON_BATTLE_READY_MOVE_SCENE, bsm.PlayListOutAnimation, form, ReqBattleReadyScene);
	        AudioController.PlayEx(SoundNameExtern.click_equip);
	      } else {
	// 전투내역으로 이동 
					JSONClass j = new JSONClass();
					string val = select_item_warKey.ToString();
					j.Add("warkey",val);
	        WWWForm form = MakeProtocol.MakeData(HttpProtocol.Mon_Battle_History_Req, j);
					MoveSceneCtrl.Instance.ReqSceneMoveOutAni (SCENE_INFO.MON_BATTLE_HISTORY, bsm.PlayListOutAnimation, form, ReqMonBattleHistory);
	        AudioController.PlayEx(SoundNameExtern.click_equip);
	      }
    	}
  }
  
  void ReqBattleReadyScene(string wwwText)
  {
    //switching localposition data backup.
			LocalPosition = new Vector3(ClippedView.transform.localPosition.x, ClippedView.transform.localPosition.y, ClippedView.transform.localPosition.z);
			Extensions.GridMoveAnimation (MonsterListGameObject);
  }
  
	void ReqMonBattleHistory(string wwwText)
  {
    //switching localposition data backup.
    LocalPosition = new Vector3(ClippedView.transform.localPosition.x, ClippedView.transform.localPosition.y, ClippedView.transform.localPosition.z);
   	Extensions.GridMoveAnimation (MonsterListGameObject);
  }

}
