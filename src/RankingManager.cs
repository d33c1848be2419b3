/*
 * Builds a scrollable ranking list from the shared QueryDataManager.rankSceneData: one
 * Base_Ranking row per entry, an UpperRanking paging row when rank 1 is missing, and a
 * LowerRanking paging row at the end. Rows are stacked by grid cell height, then the clipped panel
 * tweens from GridStartPos to LocalPosition, which centers on the player's own row unless a kept
 * offset applies. Buttons and row taps send server requests; each success handler replaces
 * rankDataList, destroys the old rows and calls UISetList to rebuild. LocalPosition is static, so
 * an offset saved before opening a profile remains on return.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class RankingManager : MonoBehaviour {
	public UILabel TitleLabel;
	public UIGrid grid;
	public GameObject RankDataAttackParent;
	public GameObject ClippedViewPostion;

	/// <summary>
	/// When true, FocusMyRanking overwrites LocalPosition with the player's own row offset; it is
	/// cleared when arriving from a buddy profile and after top, upper or lower paging, so those
	/// keep their own offset.
	/// </summary>
	private bool isFoucsMyRanking = true;
	private Vector3 GridCenter = Vector3.zero;

	/// <summary>
	/// Every row built for the current list, in display order; layout uses this index, and each
	/// rebuild destroys these objects and clears the list first because MakeRankingDataItem only
	/// appends.
	/// </summary>
	private List<GameObject> RankingDataItem = new List<GameObject> ();
	/// <summary>
	/// Buttons tagged bt_element keyed by object name; Dictionary.Add throws if two tagged buttons
	/// share a name.
	/// </summary>
	private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();

	private UIPanel GridPanel;
	private GameObject RankingListSelect;
	/// <summary>
	/// Title key of the ranking being shown; UISetList loads it from Active_keyValue and the sort
	/// popup overwrites it on selection.
	/// </summary>
	private int popSelectKey = 0;
	private int sel_fri_id = 0;
	/// <summary>
	/// A zero value is read by MakeRankingDataItem as no saved offset, in which case it takes the
	/// panel's current position.
	/// </summary>
	public static Vector3 LocalPosition = Vector3.zero;

	public iTween.EaseType InitGridEaseType = iTween.EaseType.easeInOutQuint;
	/// <summary>
	/// Panel position the intro tween starts from on every rebuild.
	/// </summary>
	public Vector3 GridStartPos = new Vector3 (0f, -300f, 0f);

	void Start () {
		Extensions.SetScreenAndAudioController (); // 다른 씬에서 switch문으로 바로 넘어가는경우 오류가 날수 있어 삽입.


		// 서버 패킷, 클라이언트에서 시작 패킷 보낸 경우 처리.
		if (SceneManager.GetCurrentSceneInfo () == SCENE_INFO.NONE) {
			// With no scene info yet, RANKING is registered as the current scene before any UI is
			// built.
			SceneManager.SetCurrentScene (SCENE_INFO.RANKING, null);

			SceneManager.SetData(SCENE_INFO.RANKING, "testData");
		}

		// Arriving back from a buddy profile keeps the saved LocalPosition instead of jumping to
		// the player's own row.
		if (SceneManager.old_scene_info == SCENE_INFO.BUDDYPROFILE) {
			isFoucsMyRanking = false;
		}

		// Buttons are registered first; UISetList then builds the rows, stacks them and starts the
		// scroll tween.
		RegistBtn ();
		UISetList ();
	}
	
	/// <summary>
	/// Adds rows under RankDataAttackParent in order: an UpperRanking row only if the list is
	/// non-empty and has no rank 1, one Base_Ranking row per entry, then a LowerRanking row added
	/// even for an empty list. Example: ranks 11–20 give 12 rows, ranks 1–10 give 11, an empty list
	/// gives 1.
	/// </summary>
	void MakeRankingDataItem() {
		string PrefabsName = "Prefabs/CommUI/Base_Ranking";
		int rn = UnityEngine.Random.Range (0, 100000);
		if(QueryDataManager.rankSceneData.rankDataList.Count > 0) {
			RankingData upper = QueryDataManager.rankSceneData.rankDataList.Find(obj => obj.RankingNumber == 1);
			if(upper == null){
				GameObject pop = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/UpperRanking", RankDataAttackParent);
				pop.name = "UpperRanking";
				GTouchListener pop_gT = pop.GetComponent<GTouchListener>();
				pop_gT.OnClickEvt += OnBtnDetail;
				RankingDataItem.Add(pop);

				// Only reached when the upper row is added; a zero offset is replaced by the
				// panel's current position.
				if (LocalPosition.Equals (new Vector3 (0f, 0f, 0f)))
					LocalPosition = ClippedViewPostion.transform.localPosition;
			}
		}

		for (int i = 0; i < QueryDataManager.rankSceneData.rankDataList.Count ; i++) {
			RankingData rankData = QueryDataManager.rankSceneData.rankDataList [i];
			GameObject attact_pop = Extensions.AddChildToParentTypeNGUI (PrefabsName, RankDataAttackParent, true);

			attact_pop.name = string.Format("Ranking_{0}", i);
		
			ItemStorage item_info = attact_pop.GetComponent<ItemStorage> ();
			// FriendKey later selects which profile to open, and Ranking lets FocusMyRanking find
			// the player's row.
			item_info.FriendKey = rankData.player_unique_idx;
			item_info.ItemName = rankData.player_unique_idx.ToString();
			item_info.Ranking = rankData.RankingNumber;

			// GetComponentsInChildren includes the row itself; each child is filled by its exact
			// name, and unmatched names are left alone.
			Transform[] t_anchor = attact_pop.GetComponentsInChildren<Transform> ();
			GTouchListener pop_gT = attact_pop.GetComponent<GTouchListener>();
			pop_gT.OnClickEvt += OnBtnDetail;
			foreach(Transform t in t_anchor) {
				if(t.name.Equals("Anchor_BuddyChr")) {
					GameObject button_chr = LoadAB.Instance.LoadCharFaceIcon(rankData.charinfo, t.gameObject);
					button_chr.name = string.Format("char_icon_{0}", rankData.charinfo.index);
				}else if(t.name.Equals("Wep_Icon_Anchor")) {
					Weapon wInfo = rankData.WeaponInfo;
					Extensions.SetWepIcon(wInfo, t.gameObject, false, false, false, false, false, rankData.weplv, rankData.isLegendry);
				}else if(t.name.Equals("Msg_Label")) {
					t.GetComponent<UILabel> ().text = rankData.Say;
				}else if(t.name.Equals("Name_Label")) {
					t.GetComponent<UILabel> ().text = rankData.player_name.ToString();
				}else if(t.name.Equals("Ranking_Label")) {
					// Rank number followed by a localized suffix text.
					t.GetComponent<UILabel> ().text = string.Format ("{0}{1}", rankData.RankingNumber, EtcTextManager.GetEtcText (InfoText.LABEL_RANKING_COUNT));
				}else if(t.name.Equals("RankingItem_Label")) {
					t.GetComponent<UILabel> ().text = rankData.RankingItem;
				}else if(t.name.Equals("LV_Label")) {
					t.GetComponent<UILabel> ().text = string.Format ("Lv. {0}",rankData.player_Lv);
				}
			}

			RankingDataItem.Add (attact_pop);
		}
		
		GameObject pop_lower = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/LowerRanking", RankDataAttackParent);
		pop_lower.name = "LowerRanking";
		GTouchListener pop_gT__lower = pop_lower.GetComponent<GTouchListener>();
		pop_gT__lower.OnClickEvt += OnBtnDetail;
		RankingDataItem.Add(pop_lower);
	}

	/// <summary>
	/// Finds the player by nickname; if present, LocalPosition becomes the negated local position
	/// of the row whose Ranking equals myActiveRankingNumber (the last such row if several match,
	/// zero if none). Example: a row at y -300 gives LocalPosition y 300, so the panel moves up by
	/// that row's depth. A missing nickname resets the offset to zero.
	/// </summary>
	void FocusMyRanking() {
		if (!isFoucsMyRanking)
			return;

		RankingData myData = QueryDataManager.rankSceneData.rankDataList.Find(obj => obj.player_name.Equals(GPlayer.GameNickName));

		if(myData != null) {
			Vector3 MyRankingFocus = Vector3.zero;

			RankingDataItem.ForEach(delegate(GameObject obj)
			                        {
				ItemStorage Item = obj.GetComponent<ItemStorage>();
				if(Item != null && Item.Ranking == QueryDataManager.rankSceneData.myActiveRankingNumber) {
					MyRankingFocus = obj.transform.localPosition;
				}
			});
			LocalPosition = -MyRankingFocus;
		}else {
			LocalPosition = new Vector3 (0f, 0f, 0f);
		}
	}
	
	void RegistBtn() {
		GameObject[] BtnPool = GameObject.FindGameObjectsWithTag("bt_element");
		// Each tagged button routes presses to BtnRunAction, which dispatches by name; the Android
		// back button goes to MoveBackScene.
		BtnPool.ToList().ForEach(delegate(GameObject obj) {
			BtnObj.Add(obj.name, obj);
			UIEventListener.Get(obj).onPress += BtnRunAction;
		});

		AppExitForAndroid.SetOnMainBackBtn (MoveBackScene);
	}

	/// <summary>
	/// Rebuild step used by Start and every success handler. Active_keyValue must match an entry in
	/// RankTitleList. Rows must exist and be stacked before SetInitcuq, since FocusMyRanking reads
	/// their positions.
	/// </summary>
	void UISetList() {
		popSelectKey = QueryDataManager.rankSceneData.Active_keyValue;
		TitleLabel.text = QueryDataManager.rankSceneData.RankTitleList.Find (obj => obj.keyValue == popSelectKey).TitleName;

		MakeRankingDataItem ();

		RankingDataItemListRePosition ();

		SetInitcuq();
	}

	/// <summary>
	/// Moves the panel to GridStartPos and tweens its local y to LocalPosition.y over 0.3 seconds;
	/// the SpringPanel is switched off first so it stops moving the panel while the tween runs.
	/// </summary>
	void SetInitcuq() {
		FocusMyRanking ();

		SpringPanel springPanel = ClippedViewPostion.GetComponent<SpringPanel> ();
		if(springPanel != null) springPanel.enabled = false;

		GridPanel = ClippedViewPostion.GetComponent<UIPanel> ();
		GridPanel.clipRange = new Vector4 (GridPanel.clipRange.x,GridPanel.clipRange.y,GridPanel.clipRange.z,GridPanel.clipRange.w);

		ClippedViewPostion.transform.localPosition = GridStartPos;
		Hashtable argsHashTable = new Hashtable();

		argsHashTable.Add ("y", LocalPosition.y);
		argsHashTable.Add ("islocal", true);
		argsHashTable.Add ("time", 0.3f);
		argsHashTable.Add ("easetype", InitGridEaseType);
		// The same callback runs on every update and at completion, so the clip region tracks the
		// panel throughout the move.
		argsHashTable.Add("oncomplete", "OncompleteTweenInitCuq");
		argsHashTable.Add("onCompleteTarget", gameObject);
		argsHashTable.Add("onupdate", "OncompleteTweenInitCuq");
		argsHashTable.Add("onupdatetarget", gameObject); 
		iTween.MoveTo (ClippedViewPostion, argsHashTable);
	}
	
	void OncompleteTweenInitCuq() {

		// Sets the clip center y to the negated panel y, keeping the visible window in place on
		// screen; for example, panel y 300 gives clip y -300.
		GridPanel.clipRange = new Vector4 (GridPanel.clipRange.x,-ClippedViewPostion.transform.localPosition.y,GridPanel.clipRange.z,GridPanel.clipRange.w);

	}

	/// <summary>
	/// Stacks rows downward by list index: row i gets y = -cellHeight × i, keeping its x and z.
	/// Example: cellHeight 120 places rows at 0, -120, -240.
	/// </summary>
	void RankingDataItemListRePosition() {
		int count = 0;
		float cellheight = grid.cellHeight;
		for (int i=0; i < RankingDataItem.Count; i++) {
			Transform tr = RankingDataItem[i].transform;
			float PosZ = tr.localPosition.z;
			tr.localPosition = new Vector3(tr.localPosition.x, -cellheight*count, PosZ);
			count ++;
		}
	}
	
	void BtnRunAction(GameObject go, bool isPress) {
		// Names not listed here do nothing.
		if (!isPress) return;
		if (go.name.Equals ("BT_TopRanking")) {
			MoveTopRanking ();
		} else if (go.name.Equals ("BT_ArrayPop")) {
			OpenRankTypeListSelPop();
		} else if (go.name.Equals ("BT_MoveBackScene")) {
			MoveBackScene ();
		}
	}
	
	void MoveBackScene() {
		// Hands the current rows to the scene's BtnSecenLoadManager for the back move.
		BtnSecenLoadManager BtnSecenLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		BtnSecenLoadManager.MoveBackScene (RankingDataItem);
	}
	
	void CallOutAniStartFunction(WWW result) {
		Extensions.GridMoveAnimation (RankingDataItem);
	}

	void OpenRankTypeListSelPop() {
		// The popup reference is kept so ReqRankListSelectedData can destroy it after a successful
		// switch.
		RankingListSelect = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/RankingArrayPopup", PopUpSeq.seq_2, true);
		RankPopManager rankPopManager = RankingListSelect.GetComponent<RankPopManager> ();
		rankPopManager.RunSortManager ();
		rankPopManager.OnSelect += OnSelectRankListSelect;
	}

	void OnSelectRankListSelect(int selectKey) {
		// Stored before the request so the reply handler can save it as Active_keyValue.
		popSelectKey = selectKey;
		string activeranktitlekey = popSelectKey.ToString ();

		JSONClass PackPacket = new JSONClass ();
		PackPacket.Add ("activeranktitlekey", activeranktitlekey);
		
		WWWForm form = MakeProtocol.MakeData (HttpProtocol.Ranking_Selected_Data_Req, PackPacket);
		SimpleConnecter.Instance.ReqSeverMsg (HttpProtocol.Ranking_Selected_Data_Req, ReqRankListSelectedData, form, true);

		AudioController.PlayEx (SoundNameExtern.click_equip);
	}
	
	/// <summary>
	/// On status 100, replaces the shared data with the chosen title's list, reading
	/// activeranklistcnt entries from ranklist, then rebuilds. Statuses 400 and 401 both show the
	/// missing-title warning; any other status changes nothing and the popup stays open.
	/// </summary>
	void ReqRankListSelectedData(string wwwText) {
		JSONNode jsonData = Extensions.GetJSJONData (wwwText);
		int RevStatus = Extensions.GetRevStatus(jsonData);

		if (RevStatus == 100) {
			int myActiveRanking = jsonData["data"]["activerankmyrank"].AsInt;		// 자신의 활성화 랭킹 
			int activeranklistcnt = jsonData["data"]["activeranklistcnt"].AsInt;	// 활성화 랭킹 갯수

			QueryDataManager.rankSceneData.Active_keyValue = popSelectKey;			// 활성화 키
			QueryDataManager.rankSceneData.myActiveRankingNumber = myActiveRanking; // 활성화 데이터
			QueryDataManager.rankSceneData.rankDataList.Clear();

			for(int i = 0; i < activeranklistcnt; i++) {
				int userkey = jsonData["data"]["ranklist"][i]["userkey"].AsInt;		// 유저 키
				int wepidx = jsonData["data"]["ranklist"][i]["wepidx"].AsInt; 			// 무기 인덱스
				int charIndex = jsonData["data"]["ranklist"][i]["chartypeidx"].AsInt; 	// 캐릭터 인덱스
				string name = (string)jsonData["data"]["ranklist"][i]["name"]; 			// 캐릭터 닉네임
				string say = (string)jsonData["data"]["ranklist"][i]["say"]; 		// 한마디
				int lv = jsonData["data"]["ranklist"][i]["lv"].AsInt; 		// 레벨
				int rank = jsonData["data"]["ranklist"][i]["rank"].AsInt; 		// 랭킹
				bool islegend = jsonData["data"]["ranklist"][i]["islegend"].AsBool;		// 무기 레전드 여부
				int weplv = jsonData["data"]["ranklist"][i]["weplv"].AsInt;
				string ranktext = (string)jsonData["data"]["ranklist"][i]["ranktext"];
				
				RankingData rdata = new RankingData (wepidx, charIndex, name, say, lv, rank, ranktext, userkey,weplv,islegend);
				QueryDataManager.rankSceneData.rankDataList.Add(rdata);
			}

			// Old rows are destroyed at once and the list emptied before UISetList appends the new
			// ones.
			DestroyObject (RankingListSelect);
			RankingDataItem.ForEach(delegate(GameObject obj)
			                        {
				DestroyImmediate(obj);
			});

			RankingDataItem.Clear();
			// A title switch centers on the player's own row again.
			isFoucsMyRanking = true;
			UISetList ();  
			TitleLabel.text = QueryDataManager.rankSceneData.RankTitleList.Find (obj => obj.keyValue == popSelectKey).TitleName;


		} else if(RevStatus == 400) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_EXIST_RANKTITLE, MSG_POP_TYPE.Warning);
		} else if(RevStatus == 401) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_EXIST_RANKTITLE, MSG_POP_TYPE.Warning);
		}

	}

	void MoveTopRanking() {
		// Requests the top of the current title's ranking; ReqMoveTopRankingListener handles the
		// reply.
		string activeranktitlekey = QueryDataManager.rankSceneData.Active_keyValue.ToString ();

		JSONClass PackPacket = new JSONClass ();
		PackPacket.Add ("activeranktitlekey", activeranktitlekey);
		
		WWWForm form = MakeProtocol.MakeData (HttpProtocol.Ranking_Top_Data_Req, PackPacket);
		SimpleConnecter.Instance.ReqSeverMsg (HttpProtocol.Ranking_Top_Data_Req, ReqMoveTopRankingListener, form, true);
	}

	void ReqMoveTopRankingListener(string wwwText) {
		JSONNode jsonData = Extensions.GetJSJONData (wwwText);
		int RevStatus = Extensions.GetRevStatus(jsonData);

		if (RevStatus == 100) {
			int activeranklistcnt = jsonData["data"]["activeranklistcnt"].AsInt;	// 활성화 랭킹 갯수
			int myActiveRanking = jsonData["data"]["activerankmyrank"].AsInt;		// 자신의 활성화 랭킹 

			QueryDataManager.rankSceneData.myActiveRankingNumber = myActiveRanking; // 활성화 데이터
			QueryDataManager.rankSceneData.rankDataList.Clear();

			for(int i = 0; i < activeranklistcnt; i++) {
				int userkey = jsonData["data"]["ranklist"][i]["userkey"].AsInt;		// 유저 키
				int wepidx = jsonData["data"]["ranklist"][i]["wepidx"].AsInt; 			// 무기 인덱스
				int charIndex = jsonData["data"]["ranklist"][i]["chartypeidx"].AsInt; 	// 캐릭터 인덱스
				string name = (string)jsonData["data"]["ranklist"][i]["name"]; 			// 캐릭터 닉네임
				string say = (string)jsonData["data"]["ranklist"][i]["say"]; 		// 한마디
				int lv = jsonData["data"]["ranklist"][i]["lv"].AsInt; 		// 레벨
				int rank = jsonData["data"]["ranklist"][i]["rank"].AsInt; 		// 랭킹
				bool islegend = jsonData["data"]["ranklist"][i]["islegend"].AsBool;		// 무기 레전드 여부
				int weplv = jsonData["data"]["ranklist"][i]["weplv"].AsInt;
				string ranktext = (string)jsonData["data"]["ranklist"][i]["ranktext"];
				
				RankingData rdata = new RankingData (wepidx, charIndex, name, say, lv, rank, ranktext, userkey,weplv,islegend);
				QueryDataManager.rankSceneData.rankDataList.Add(rdata);
			}

			// The top view starts at offset zero rather than at the player's row.
			isFoucsMyRanking = false;
			LocalPosition = Vector3.zero;

			RankingDataItem.ForEach(delegate(GameObject obj)
			                        {
				DestroyImmediate(obj);
			});

			RankingDataItem.Clear();
			UISetList();
		} else if(RevStatus == 400) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_EXIST_RANKTITLE, MSG_POP_TYPE.Warning);
		} else if(RevStatus == 401) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_EXIST_RANKTITLE, MSG_POP_TYPE.Warning);
		}
	}

	/// <summary>
	/// Handles taps on every row: restarts its scale tween, then by row name pages up from the
	/// smallest rank shown, pages down from the largest, or opens the tapped player's profile.
	/// </summary>
	void OnBtnDetail(GameObject obj) {
		obj.GetComponent<TweenScale> ().Reset ();
		obj.GetComponent<TweenScale> ().enabled = true;

		if (obj.name.Equals ("UpperRanking")) {
			// Min would throw on an empty list, but the upper row exists only when the list was
			// non-empty at build time.
			int minRanking = QueryDataManager.rankSceneData.rankDataList.Min(arg => arg.RankingNumber); // 현재 리스트에서 가장 높은 랭킹을 확인
			string activeranktitlekey = QueryDataManager.rankSceneData.Active_keyValue.ToString();
			string pointrank = minRanking.ToString ();

			JSONClass PackPacket = new JSONClass ();
			PackPacket.Add ("activeranktitlekey", activeranktitlekey);
			PackPacket.Add ("pointrank", pointrank);
			
			WWWForm form = MakeProtocol.MakeData (HttpProtocol.Ranking_UpperRanking_Data_Req, PackPacket);
			SimpleConnecter.Instance.ReqSeverMsg (HttpProtocol.Ranking_UpperRanking_Data_Req, ReqUpperRankingListener, form, true);
		} else if (obj.name.Equals ("LowerRanking")) {
			// Largest rank shown, or 0 for an empty list; for example, ranks 11–20 send pointrank
			// 20.
			int maxRanking = 0;
			foreach(RankingData rd in QueryDataManager.rankSceneData.rankDataList) {
				if(rd.RankingNumber > maxRanking)
					maxRanking = rd.RankingNumber;
			}

			string activeranktitlekey = QueryDataManager.rankSceneData.Active_keyValue.ToString();
			string pointrank = maxRanking.ToString ();
			
			JSONClass PackPacket = new JSONClass ();
			PackPacket.Add ("activeranktitlekey", activeranktitlekey);
			PackPacket.Add ("pointrank", pointrank);
			
			WWWForm form = MakeProtocol.MakeData (HttpProtocol.Ranking_LowRanking_Data_Req, PackPacket);
			SimpleConnecter.Instance.ReqSeverMsg (HttpProtocol.Ranking_LowRanking_Data_Req, ReqLowerRankingListener, form, true);
		} else {
			// Every row other than the two paging rows carries ItemStorage; its FriendKey is sent
			// as datakey.
			sel_fri_id = obj.GetComponent<ItemStorage>().FriendKey;

			JSONClass PackPacket = new JSONClass ();
			string datakey = sel_fri_id.ToString ();
			PackPacket.Add ("datakey",datakey);
			
			WWWForm form = MakeProtocol.MakeData (HttpProtocol.Firend_ProFile_Req, PackPacket);

			BtnSecenLoadManager BtnSecenLoadManager = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
			// The BUDDYPROFILE move carries the exit animation, the profile form and
			// ReqFriendProfileSceneListener as its reply handler.
			MoveSceneCtrl.Instance.ReqSceneMoveOutAni (SCENE_INFO.BUDDYPROFILE, BtnSecenLoadManager.PlayListOutAnimation, form, ReqFriendProfileSceneListener); 
		}
	}

	/// <summary>
	/// Same as the top-ranking handler, but also places the panel at y 80 before rebuilding, and
	/// status 402 shows the no-more-ranks warning.
	/// </summary>
	void ReqUpperRankingListener(string wwwText) {
		JSONNode jsonData = Extensions.GetJSJONData (wwwText);
		int RevStatus = Extensions.GetRevStatus(jsonData);
		
		if (RevStatus == 100) {
			int activeranklistcnt = jsonData["data"]["activeranklistcnt"].AsInt;	// 활성화 랭킹 갯수
			int myActiveRanking = jsonData["data"]["activerankmyrank"].AsInt;		// 자신의 활성화 랭킹 
			
			QueryDataManager.rankSceneData.myActiveRankingNumber = myActiveRanking; // 활성화 데이터
			QueryDataManager.rankSceneData.rankDataList.Clear();
			
			for(int i = 0; i < activeranklistcnt; i++) {
				int userkey = jsonData["data"]["ranklist"][i]["userkey"].AsInt;		// 유저 키
				int wepidx = jsonData["data"]["ranklist"][i]["wepidx"].AsInt; 			// 무기 인덱스
				int charIndex = jsonData["data"]["ranklist"][i]["chartypeidx"].AsInt; 	// 캐릭터 인덱스
				string name = (string)jsonData["data"]["ranklist"][i]["name"]; 			// 캐릭터 닉네임
				string say = (string)jsonData["data"]["ranklist"][i]["say"]; 		// 한마디
				int lv = jsonData["data"]["ranklist"][i]["lv"].AsInt; 		// 레벨
				int rank = jsonData["data"]["ranklist"][i]["rank"].AsInt; 		// 랭킹
				bool islegend = jsonData["data"]["ranklist"][i]["islegend"].AsBool;		// 무기 레전드 여부
				int weplv = jsonData["data"]["ranklist"][i]["weplv"].AsInt;
				string ranktext = (string)jsonData["data"]["ranklist"][i]["ranktext"];
				
				RankingData rdata = new RankingData (wepidx, charIndex, name, say, lv, rank, ranktext, userkey,weplv,islegend);
				QueryDataManager.rankSceneData.rankDataList.Add(rdata);
			}

			isFoucsMyRanking = false;
			ClippedViewPostion.transform.localPosition = new Vector3 (0f, 80f, 0f);
			LocalPosition = Vector3.zero;

			RankingDataItem.ForEach(delegate(GameObject obj)
			                        {
				DestroyImmediate(obj);
			});
			
			RankingDataItem.Clear();
			UISetList();
		} else if(RevStatus == 400) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_EXIST_RANKTITLE, MSG_POP_TYPE.Warning);
		} else if(RevStatus == 401) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_EXIST_RANKTITLE, MSG_POP_TYPE.Warning);
		} else if(RevStatus == 402) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_MORE_RANK, MSG_POP_TYPE.Warning);
		}
	}

	void ReqLowerRankingListener(string wwwText) {
		JSONNode jsonData = Extensions.GetJSJONData (wwwText);
		int RevStatus = Extensions.GetRevStatus(jsonData);
		
		if (RevStatus == 100) {
			int activeranklistcnt = jsonData["data"]["activeranklistcnt"].AsInt;	// 활성화 랭킹 갯수
			int myActiveRanking = jsonData["data"]["activerankmyrank"].AsInt;		// 자신의 활성화 랭킹 
			
			QueryDataManager.rankSceneData.myActiveRankingNumber = myActiveRanking; // 활성화 데이터
			// A status-100 reply with zero entries updates myActiveRankingNumber but keeps the
			// current list and rows.
			if(activeranklistcnt > 0) {
				QueryDataManager.rankSceneData.rankDataList.Clear();
				
				for(int i = 0; i < activeranklistcnt; i++) {
					int userkey = jsonData["data"]["ranklist"][i]["userkey"].AsInt;		// 유저 키
					int wepidx = jsonData["data"]["ranklist"][i]["wepidx"].AsInt; 			// 무기 인덱스
					int charIndex = jsonData["data"]["ranklist"][i]["chartypeidx"].AsInt; 	// 캐릭터 인덱스
					string name = (string)jsonData["data"]["ranklist"][i]["name"]; 			// 캐릭터 닉네임
					string say = (string)jsonData["data"]["ranklist"][i]["say"]; 		// 한마디
					int lv = jsonData["data"]["ranklist"][i]["lv"].AsInt; 		// 레벨
					int rank = jsonData["data"]["ranklist"][i]["rank"].AsInt; 		// 랭킹
					bool islegend = jsonData["data"]["ranklist"][i]["islegend"].AsBool;		// 무기 레전드 여부
					int weplv = jsonData["data"]["ranklist"][i]["weplv"].AsInt;
					string ranktext = (string)jsonData["data"]["ranklist"][i]["ranktext"];
					
					RankingData rdata = new RankingData (wepidx, charIndex, name, say, lv, rank, ranktext, userkey,weplv,islegend);
					QueryDataManager.rankSceneData.rankDataList.Add(rdata);
				}
				
				isFoucsMyRanking = false;
				ClippedViewPostion.transform.localPosition = new Vector3 (0f, 80f, 0f);
				LocalPosition = Vector3.zero;
				
				RankingDataItem.ForEach(delegate(GameObject obj)
				                        {
					DestroyImmediate(obj);
				});
				
				RankingDataItem.Clear();
				UISetList();
			}

		} else if(RevStatus == 400) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_EXIST_RANKTITLE, MSG_POP_TYPE.Warning);
		} else if(RevStatus == 401) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_EXIST_RANKTITLE, MSG_POP_TYPE.Warning);
		} else if(RevStatus == 402) {
			Extensions.SetPopToSetMessage(InfoText.LABEL_RANK_ERR_NO_MORE_RANK, MSG_POP_TYPE.Warning);
		}
	}

	/// <summary>
	/// Saves the panel's current position in the static LocalPosition and clears self-focus, so the
	/// same scroll offset is restored on return, then animates the current rows.
	/// </summary>
	void ReqFriendProfileSceneListener(string wwwText) {
		LocalPosition =  new Vector3(ClippedViewPostion.transform.localPosition.x, ClippedViewPostion.transform.localPosition.y, ClippedViewPostion.transform.localPosition.z);
		isFoucsMyRanking = false;

		Extensions.GridMoveAnimation (RankingDataItem);
	}

}
