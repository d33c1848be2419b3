/*
 * Drives a swipeable character-selection screen. Start builds it in dependency order: character
 * data is loaded, tagged scene objects are indexed by name, the server list is sorted into
 * UserCharList with the selected character first, buttons are wired, and MakeScene lays out one
 * page per character. cur_seq is the shared page index into both UserCharList and CharDataList,
 * which are kept in the same order. Arrow buttons and swipes start a spring move, and
 * OncompleteTweenChar applies the stored direction to cur_seq and redraws. Buy and select
 * callbacks update ownership and selection before redrawing.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One page of the selector, copied from a CharData entry in MakeCharStateData; seq is its position
/// in the sorted list, and char_2d and bg are filled later by MakeScene.
/// </summary>
public class UserChars
{
	public int      seq;
	public int		index;
	public bool		isSelect;
	public BuyType  buy_type;
	public GameObject  char_2d;
	public GameObject  bg;
	public string   Explain;
	public string   Price;
	public CharacterInfoSheet charinfo;
}

public class CharSelectManager : MonoBehaviour 
{
    /// <summary>
    /// Parallel to CharDataList after sorting: entry i of each describes the same character, so
    /// cur_seq indexes both.
    /// </summary>
    private List<UserChars> UserCharList = new List<UserChars>();
	/// <summary>
	/// Tagged scene objects keyed by their GameObject name; every fixed name looked up below must
	/// exist among them.
	/// </summary>
	private Dictionary<string, GameObject> SceneComponentList = new Dictionary<string, GameObject>();

	private int 	cur_seq = 0;		// 현재 캐릭터 시퀀스
	private float 	CellWidth = 2000f;  // (인물 및 설명)스크롤 할때 옆에 키울 값
	private float	BGCellWidth = 640f;  // 뒷배경의 옆에 키울 값

	public 	Transform	Anchor_BG;
	public	Transform   Anchor_Char;
	public	Transform 	PriceValueLocalPosition;
	
	private Vector3 	PriceValueLocalPositionSave = Vector3.zero;
	private List<SayAndSndData> SayAndSndDataList = new List<SayAndSndData>();
	
	public  GTouchListener	touch_listener;
	private GameObject      YesNoPop;
	/// <summary>
	/// Direction of the pending page move, true for right; OncompleteTweenChar applies it to
	/// cur_seq.
	/// </summary>
	private bool		    arrowBtnDir;

	public SpringPosition 	PlayerChar2D;
	public SpringPosition 	PlayerCharBG;

	/// <summary>
	/// One dark mark per character plus a single white mark placed over the current one; MarkWidth
	/// is their spacing.
	/// </summary>
	List<GameObject> DarkMark = new List<GameObject>();
	GameObject WhiteMark = null;
	float MarkWidth = 25f;
	/// <summary>
	/// Swipe state: Press_true is the world point at press, drag_pos the latest drag point, and
	/// isDrag whether a drag happened since the press.
	/// </summary>
	Vector3 Press_true = Vector3.zero;
	Vector3	drag_pos = Vector3.zero;
	bool isDrag = false;

	void Start () 
	{		
		Extensions.SetScreenAndAudioController();

		/// 씬베이스 관련 처리
		if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
		{
			// With no current scene, registers this scene with a fixed data string so it can run
			// on its own.
			SceneManager.SetCurrentScene(SCENE_INFO.CHAR_SELECT);
			SceneManager.SetData(SCENE_INFO.CHAR_SELECT, "testData");
		}
		
		/// 가격이 보이는 초기 위치 저장. 보였다가 사라지는 애니를 또보여줘야하나.. 위치가 지정된이벤트가 날라감.. SpringPosition의 overwrite 변수가 False여서....
		PriceValueLocalPositionSave = PriceValueLocalPosition.localPosition;
		// RegistBtn and MakeScene look up SceneComponentList, and MakeScene reads UserCharList, so
		// both must be filled before them.
		LoadCharInfo();
		GetSceneComPonents();
		MakeCharStateData();
		RegistBtn();
		MakeScene();
		touch_listener.OnEventPress += OnEventPress;	
		touch_listener.OnEventDrag += OnEventDrag;	

		/// 여기서 같은값 샤우팅 해야 함.
		DataManager.LoadSayAndSndData(ref SayAndSndDataList, 0, true);
		// cur_seq is 0 here, so the greeting voice belongs to the first page, which
		// MakeCharStateData made the selected character.
		int target_char_idx = QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.index;
		
		SayAndSndData saysndInfo = SayAndSndDataList.Find(obj => obj.char_idx == target_char_idx && obj.GroupIdx == SayAndSndTextGroup.CHAR_SEL_SAY);
		Extensions.PlayCharVoice( saysndInfo.sound_id, gameObject, saysndInfo.useAssetbundle);
		
		CheckCharGetAchievements();
	}

	/// <summary>
	/// Reports each character held as BUY_PAID_FIN to the achievement system at scene start;
	/// BUY_FREE_FIN characters are not reported here.
	/// </summary>
	private void CheckCharGetAchievements()
	{
		UserCharList.ForEach( obj => 
		{
			if( obj.buy_type == BuyType.BUY_PAID_FIN )
			{
				LeadBoardWithAchievements.Instance.getPlayChar( obj.charinfo );
			}
		});
	}
	  
	/// <summary>
	/// 캐릭터 정보 로딩
	/// </summary>
    void LoadCharInfo()
    {
		DataManager.MakeCharInfo();
    }
	  
	/// <summary>
	/// 화면상 주요 컴포너트 가져오기
	/// </summary>
	void GetSceneComPonents()
	{
		GameObject[] Scenecomponents = GameObject.FindGameObjectsWithTag("char_select_scene");
		// Dictionary.Add throws on a repeated key, so two tagged objects with the same name stop
		// the scene setup.
		Scenecomponents.ToList().ForEach(obj => {SceneComponentList.Add(obj.name, obj);} );
	} 	  

	/// <summary>
	/// 서버 데이타 → 화면 정보 주입
	/// </summary>
	void MakeCharStateData()
	{
		/// 다알고 있도록 정리하여 주입
		CharData curCharData = QueryDataManager.charSelectScendData.CharDataList.Find(x => x.isSelect);
		
		// Sorts by buy_type, then by required level within the same buy_type; for two entries of
		// equal buy_type with ableLevel 3 and 5, the level 3 entry comes first.
		QueryDataManager.charSelectScendData.CharDataList.Sort ((x, y) => 
		{
			int result = 0;
            CharData currPlayer = x;
            CharData otherPlayer = y;
            result = currPlayer.buy_type.CompareTo(otherPlayer.buy_type);
            if (result == 0)
            {
                result = currPlayer.charinfo.ableLevel.CompareTo(otherPlayer.charinfo.ableLevel);
            }
			return result;
		});

		// The selected entry is then pulled to index 0, so the screen opens on it while the rest
		// keep the sorted order.
		if (QueryDataManager.charSelectScendData.CharDataList.Count > 1)
		{
			QueryDataManager.charSelectScendData.CharDataList.Remove(curCharData);
			QueryDataManager.charSelectScendData.CharDataList.Insert (0, curCharData);
		}

		for (int i = 0; i < QueryDataManager.charSelectScendData.CharDataCount; i++)
		{
			CharData tempInfo = QueryDataManager.charSelectScendData.CharDataList[i];
			UserChars newChar = new UserChars();
			newChar.index 		= tempInfo.charinfo.index;
			newChar.isSelect 	= tempInfo.isSelect;
			newChar.buy_type 	= tempInfo.buy_type;
			// seq records the sorted position, which is also this entry's index in UserCharList.
			newChar.seq 		= i;
			newChar.Price 		= (tempInfo.charinfo.sell_price.ToString());
			newChar.charinfo 	= tempInfo.charinfo;		 
			UserCharList.Add(newChar);			
		}
	}

	void RegistBtn()
	{
		UIEventListener.Get(SceneComponentList["BT_BackProfile"]).onPress 	+= this.BtnRunAction;
		UIEventListener.Get(SceneComponentList["BT_Left"]).onPress 			+= this.BtnRunAction;
		UIEventListener.Get(SceneComponentList["BT_Right"]).onPress 		+= this.BtnRunAction;
		UIEventListener.Get(SceneComponentList["BT_Confirm"]).onPress 		+= this.BtnRunAction;
		UIEventListener.Get(SceneComponentList["BT_BuyChr"]).onPress 		+= this.BtnRunAction;
		
		// The Android back key leads to the same MoveBackScene as the back button.
		AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);
	}

	/// <summary>
	/// 씬 베이스 스크립트에 있는 버튼 하나를 참조
	/// </summary>
	void BtnRunAction(GameObject go, bool isPress)
	{
		// Acts on press-down only, so the release of the same touch does nothing.
		if (isPress == false) return;
		if (go.name.Equals("BT_BackProfile"))
		{
			MoveBackScene();
		}
		else if (go.name.Equals("BT_Left"))
		{
			ClickLeftBtn ();				
		}
		else if (go.name.Equals("BT_Right"))
		{
			ClickRightBtn ();
		}
		else if (go.name.Equals("BT_Confirm"))
		{
			SelectCharConfirm();
		}
		else if (go.name.Equals("BT_BuyChr"))
		{
			SelectCharBuy();
		}
	}


	/// <summary>
	/// 캐릭터 선택 요청 및 완료
	/// </summary>
	void SelectCharConfirm()
	{
		JSONClass SendParam = new JSONClass();
		string reqCharIdx = UserCharList[cur_seq].index.ToString();
		SendParam.Add( "selectchartypeidx", reqCharIdx );

		WWWForm wwwForm = MakeProtocol.MakeData(HttpProtocol.CharSelect_Change_Req,  SendParam);
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.CharSelect_Change_Req, ReqSelectCharConfirm, wwwForm, true);
	}
	
	void ReqSelectCharConfirm(string wwwText)
	{
		JSONNode resJson = Extensions.GetJSJONData(wwwText);
		int status = Extensions.GetRevStatus(resJson);
        // 100 marks success, and 400 and 401 show warnings; any other status leaves the screen
        // unchanged.
        if (status == 100)
        {
			/// 성공 한 경우에. 선택한 놈만 선택 되어있도록 일벌 수정
            UserCharList.ForEach(obj => obj.isSelect = false);
			// Clearing every flag before setting the current one keeps a single selected
			// character; UISetActionBtn then shows the selected mark before the scene closes.
			UserCharList[cur_seq].isSelect = true;
			UISetActionBtn();
			MoveBackScene();
        }
        else if (status == 400)
        {
			// 캐릭터가 오래되어 교체가 되어 버린 경우
			Extensions.SetPopToSetMessage(InfoText.LABE_CHAR_EQUIP_ERR, MSG_POP_TYPE.Warning);
		}
		else if (status == 401)
		{
			// The level warning is filled with the required level of the current page's character.
			string str = string.Format
				(EtcTextManager.GetEtcText (InfoText.LABEL_CHAR_EQUIP_BUY_LEVEL), 
				QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.ableLevel);
			Extensions.SetPopToSetMessage(str, MSG_POP_TYPE.Warning);
        }
    }

	/// <summary>
	/// 캐릭터 구입 하기
	/// </summary>
	void SelectCharBuy()
	{
		YesNoPop = Extensions.AddChildToParentTypeNGUI ("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
		string str = string.Format(
			EtcTextManager.GetEtcText (InfoText.LABEL_CHAR_BUY),
			UserCharList[cur_seq].Price, UserCharList[cur_seq].charinfo.Name, UserCharList[cur_seq].charinfo.CharAvantageExplain );
		
		// Buy_Yes sends the buy request, while Buy_No only destroys the popup; the popup is also
		// registered with AppExitForAndroid for back-key handling.
		YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(str, Buy_Yes, Buy_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear );
		AppExitForAndroid.SetOnBackPopBtnGameObject(YesNoPop);
	}

	void Buy_Yes()
	{
		JSONClass SendParam = new JSONClass();
		string reqBuyType = UserCharList[cur_seq].index.ToString();
		SendParam.Add( "selectchartypeidx", reqBuyType );
		WWWForm wwwForm = MakeProtocol.MakeData(HttpProtocol.CharSelect_BuyReq, SendParam);
		SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.CharSelect_BuyReq, ReqSelectCharBuy, wwwForm, true);
	}
	
	void Buy_No()
	{
		DestroyObject(YesNoPop);
	}
	
	void ReqSelectCharBuy(string wwwText)
	{
		// The popup stays open while the buy request is pending and is destroyed here, before the
		// status is checked, whatever that status is.
		DestroyObject(YesNoPop);
		JSONNode resJson = Extensions.GetJSJONData(wwwText);
		int status = Extensions.GetRevStatus(resJson);
        // On success an unowned state becomes its owned counterpart, DO_NOT_BUY_FREE to
        // BUY_FREE_FIN and DO_NOT_BUY_PAID to BUY_PAID_FIN; the lock, buttons and price are then
        // redrawn and the character is reported for achievements.
        if (status == 100)
        {
			// 캐릭터 구매 했다고...
			if (UserCharList[cur_seq].buy_type == BuyType.DO_NOT_BUY_FREE)
			{
				UserCharList[cur_seq].buy_type = BuyType.BUY_FREE_FIN;
			}
			else if (UserCharList[cur_seq].buy_type == BuyType.DO_NOT_BUY_PAID)
			{
				UserCharList[cur_seq].buy_type = BuyType.BUY_PAID_FIN;
			}

			UISetLockBtn();
			UISetActionBtn();
			///업적용 자료 갱신 처리..
			LeadBoardWithAchievements.Instance.getPlayChar( UserCharList[cur_seq].charinfo );
			if (UserCharList[cur_seq].buy_type == BuyType.BUY_FREE_FIN || UserCharList[cur_seq].buy_type == BuyType.BUY_PAID_FIN)
			{
				// Restores the full colour that MakeScene darkened to 0.2 for unowned characters.
				UserCharList[cur_seq].char_2d.GetComponentInChildren<UISprite>().color = new Color( 1, 1, 1, 1 ); 
			}
        }
        else if (status == 400)
        {
			// 캐릭터 헌티코인 부족하다고...
			Extensions.SetPopToSetMessage(InfoText.LABEL_CHAR_BUY_ERR_NOT_ENOUGH_HUNTER_COIN, MSG_POP_TYPE.Warning);

		}
		else if (status == 401)
		{
			// 캐릭터 이미 보유하고 있다고...
			Extensions.SetPopToSetMessage(InfoText.LABEL_CHAR_BUY_ERR_BUYED, MSG_POP_TYPE.Warning);
		}
        else if (status == 402)
		{
			//판매중인 캐릭터가 아니라고 ....
			Extensions.SetPopToSetMessage(InfoText.LABEL_CHAR_BUY_ERR_NOT_SAIL_CHAR, MSG_POP_TYPE.Warning);
		}
		else if (status == 403)
		{
			// 캐릭터 잘못 요청함..
			Extensions.SetPopToSetMessage(InfoText.LABEL_CHAR_BUY_ERR_DEFAULT, MSG_POP_TYPE.Warning);

        }
		else if (status == 404)
		{
			string str = string.Format
				(EtcTextManager.GetEtcText (InfoText.LABEL_CHAR_EQUIP_BUY_LEVEL), 
				QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.ableLevel);
			Extensions.SetPopToSetMessage(str, MSG_POP_TYPE.Warning);
		}
	}


	/// <summary>
	/// 이전 화면으로 이동
	/// </summary>
	void MoveBackScene()
	{
		// Finds the scene-loading manager at call time and asks it to go back; used by the back
		// button, the Android back key and a successful select.
		BtnSecenLoadManager bright = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
		bright.MoveBackScene(null);
	}
	  
	/// <summary>
	///	좌측 페이지 버튼
	/// </summary>
	void ClickLeftBtn()
	{
		// Stops on the first page. cur_seq is not changed here: the spring targets the page one
		// step left, and OncompleteTweenChar moves cur_seq.
		if (cur_seq == 0) return;
		
		arrowBtnDir = false;
		// Targets negate the page offsets used in MakeScene: from cur_seq 3, Target is -(2 * 2000)
		// = -4000 and bg_Target is -(2 * 640) = -1280, matching page 2, which MakeScene placed at
		// 4000 and 1280.
		float  Target    = -((cur_seq - 1) * CellWidth);
		float  bg_Target = -((cur_seq - 1) * BGCellWidth);
		
		SetITween(Target, bg_Target);
		// The lock overlay is hidden for the move; UISetLockBtn shows it again for an unowned
		// page.
		SceneComponentList["Locked_Chr"].SetActive(false);
	}
	  
	/// <summary>
	/// 우측 페이지 버튼
	/// </summary>
	void ClickRightBtn()
	{
		// Stops on the last page; otherwise mirrors ClickLeftBtn one step to the right.
		if (cur_seq == QueryDataManager.charSelectScendData.CharDataCount - 1) return;
		
		arrowBtnDir = true;
		float  Target    = -((cur_seq + 1) * CellWidth);
		float  bg_Target = -((cur_seq + 1) * BGCellWidth);
		
		SetITween(Target, bg_Target);
		SceneComponentList["Locked_Chr"].SetActive(false);
	}
	  
	/// <summary>
	///	( 이전버튼 다음버튼 ) 스냅 이동
	/// </summary>
	void SetITween(float Target, float bg_Target)
	{		
		// Enabling each SpringPosition with a new target starts the move; both strips move
		// together on x only.
		PlayerChar2D.enabled = true;
		PlayerChar2D.target = new Vector3(Target, 0, 0);

		PlayerCharBG.enabled = true;
		PlayerCharBG.target = new Vector3(bg_Target, 0, 0);
	}
	  
	/// <summary>
	/// 옆으로 (스냅 이동이 완료된 경우에 ....) 처리하는 부분
	/// </summary>
	void OncompleteTweenChar()
	{
		// cur_seq changes only here, by one step in the direction stored by the last arrow press
		// or swipe.
		if (arrowBtnDir == true)
		{
			cur_seq++;
		}
		else 
		{
			cur_seq--;
		}
		
		UISetArrow();
		UISetCurPageMark();
		UISetLockBtn ();
		UISetActionBtn();
		UISetMsgBox();
		UISetPrice();

		/// 방금 넘어간 캐릭에 맞게 다시 샤우팅 요청
		int target_char_idx = QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.index;
		
		SayAndSndData saysndInfo = SayAndSndDataList.Find(obj => obj.char_idx == target_char_idx && obj.GroupIdx == SayAndSndTextGroup.CHAR_SEL_SAY);
		Extensions.PlayCharVoice( saysndInfo.sound_id, gameObject, saysndInfo.useAssetbundle );
	}
	  
	/// <summary>
	/// 화면을 만든다.
	/// </summary>
	void MakeScene()
	{
		UISetArrow();

		// Integer division centres the marks: with 5 characters, 5 / 2 = 2 and Width = -50, so the
		// marks sit at -50, -25, 0, 25 and 50; with 4 characters they run from -50 to 25.
		float Width = -(MarkWidth * ( QueryDataManager.charSelectScendData.CharDataCount / 2 ) );
		for (int i = 0; i < QueryDataManager.charSelectScendData.CharDataCount; i++)
		{
			GameObject obj = Extensions.AddChildToParentTypeNGUI("prefabs/CommUI/PageDarkMark", SceneComponentList["Anchor_BotScroll"]);
			obj.transform.localPosition = new Vector3(Width + (i * MarkWidth), obj.transform.localPosition.y, obj.transform.localPosition.z);
			DarkMark.Add(obj);
		}

		WhiteMark = Extensions.AddChildToParentTypeNGUI("prefabs/CommUI/PageWhiteMark", SceneComponentList["Anchor_BotScroll"]);

		for( int i = 0; i < QueryDataManager.charSelectScendData.CharDataCount; i++ )
		{
			CharData tempInfo 	= QueryDataManager.charSelectScendData.CharDataList[i];

			// Each character and background loads under its anchor and is laid out one page apart,
			// at i * 2000 for characters and i * 640 for backgrounds.
			UserCharList[i].char_2d = LoadAB.Instance.LoadScenarioListResource(tempInfo.charinfo.sel_char, SceneComponentList["Anchor_Char"]);
			UserCharList[i].bg 		= LoadAB.Instance.LoadScenarioListResource(tempInfo.charinfo.sel_bg, SceneComponentList["Anchor_BG"]);

			UserCharList[i].char_2d.transform.localPosition = new Vector3(i * CellWidth, 0, 0);
			UserCharList[i].bg.transform.localPosition = new Vector3(i * BGCellWidth, 0, 0);

			// 구입 안한 캐릭은 검게 보이도록...
			if (UserCharList[i].buy_type == BuyType.DO_NOT_BUY_FREE || UserCharList[i].buy_type == BuyType.DO_NOT_BUY_PAID)
			{
				// alpha값 0이면 지 혼자 못없앰.
				UserCharList[i].char_2d.GetComponentInChildren<UISprite>().color = new Color( 0.2f, 0.2f, 0.2f, 1 ); 
			}
		}
		
		UISetCurPageMark();
		UISetLockBtn ();
		UISetActionBtn();
		UISetMsgBox();
		UISetPrice();
	}
	
	  
	/// <summary>
	/// UI 초기값 세팅 ( 가격 ) 
	/// </summary>
	void UISetPrice()
	{
		int price = QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.sell_price;
		
		// Owned characters hide the price; otherwise the price object is reset to its saved start
		// position and its SpringPosition re-enabled so the entry motion plays again.
		if (UserCharList[cur_seq].buy_type == BuyType.BUY_FREE_FIN || 
		    UserCharList[cur_seq].buy_type == BuyType.BUY_PAID_FIN)
		{
			SceneComponentList["Price_Value"].SetActive(false);
		}
		else
		{
			SceneComponentList["Price_Value"].transform.localPosition = PriceValueLocalPositionSave;	 
			SpringPosition pos = SceneComponentList["Price_Value"].GetComponent<SpringPosition>();
			pos.enabled = true;
			SceneComponentList["Price_Value"].SetActive(true);
			SceneComponentList["Price_Value_Label"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(price);
		}
	}
	 
	/// <summary>
	/// UI 초기값 세팅 ( 레이블, 마스코트 이미지 )
	/// </summary>
	void UISetMsgBox()
	{
		SceneComponentList["Chr_Name"].GetComponent<UILabel>().text = QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.Name;
		SceneComponentList["Chr_Msg_Label3"].GetComponent<UILabel>().text = QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.avantage_name;
		// An NGUI colour tag wraps the explain text on the second line, and [-] ends it.
		string str = QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.MainSay + "\n[ABABAB]" + QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.explain + "[-]";
		SceneComponentList["Chr_Msg_Label2"].GetComponent<UILabel>().text = str;

		string lvStr = string.Format
			(EtcTextManager.GetEtcText (InfoText.LABEL_CHAR_EQUIP_BUY_LEVEL), 
			QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.ableLevel);
		// The level label is emptied when the character has no level limit (ableLevel 0) or the
		// player already reaches it; at level 4 with ableLevel 5 the warning shows.
		if (QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.ableLevel == 0 || 
		    GPlayer.CurrentLevel >= QueryDataManager.charSelectScendData.CharDataList[cur_seq].charinfo.ableLevel)
		{
			SceneComponentList["Able_Level_Label"].GetComponent<UILabel>().text = null;
		}
		else
		{
			SceneComponentList["Able_Level_Label"].GetComponent<UILabel>().text = lvStr;
		}
	}
	
	/// <summary>
	/// UI 초기값 세팅 ( 화살표 )
	/// </summary>
	void UISetArrow()
	{
		// Both arrows are reset to visible and clickable first, then the one at the list edge is
		// hidden and its collider disabled.
		SceneComponentList["BT_Right"].GetComponentInChildren<UISprite>().alpha = 1;
		SceneComponentList["BT_Right"].GetComponent<BoxCollider>().enabled = true;
		SceneComponentList["BT_Left"].GetComponentInChildren<UISprite>().alpha = 1;
		SceneComponentList["BT_Left"].GetComponent<BoxCollider>().enabled = true;
		
		if (cur_seq == 0)
		{
			SceneComponentList["BT_Left"].GetComponentInChildren<UISprite>().alpha = 0;
			SceneComponentList["BT_Left"].GetComponent<BoxCollider>().enabled = false;
		}
		else if (cur_seq == QueryDataManager.charSelectScendData.CharDataCount - 1)
		{
			SceneComponentList["BT_Right"].GetComponentInChildren<UISprite>().alpha = 0;
			SceneComponentList["BT_Right"].GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	/// <summary>
	/// UI 초기값 세팅 ( 하단의 페이지 마크 )
	/// </summary>
	void UISetCurPageMark()
	{
		// Uses the same origin as the dark marks in MakeScene, so cur_seq 2 with 5 characters puts
		// the white mark at -50 + 50 = 0, over the middle mark.
		float Width = -(MarkWidth * ( QueryDataManager.charSelectScendData.CharDataCount / 2 ) );
		WhiteMark.transform.localPosition = new Vector3(Width + (cur_seq * MarkWidth), WhiteMark.transform.localPosition.y, WhiteMark.transform.localPosition.z);
	}
	
	/// <summary>
	/// UI 초기값 세팅 ( 잠금 표시 ) → ( 구입하지 않은 이미지 )
	/// </summary>
	void UISetLockBtn()
	{
		if (UserCharList[cur_seq].buy_type == BuyType.DO_NOT_BUY_FREE || UserCharList[cur_seq].buy_type == BuyType.DO_NOT_BUY_PAID)
		{
			SceneComponentList["Locked_Chr"].SetActive(true); 
		}
		else
		{
			SceneComponentList["Locked_Chr"].SetActive(false);
		}
	}
	
	/// <summary>
	/// UI 초기값 세팅 ( 하단의 버튼 )
	/// </summary>
	void UISetActionBtn()
	{
		// Three exclusive states: the selected character shows only Selected_Chr, an owned one
		// only BT_Confirm, and an unowned one only BT_BuyChr.
		if (UserCharList[cur_seq].isSelect == true)
		{
			SceneComponentList["Selected_Chr"].SetActive(true);	
			SceneComponentList["BT_BuyChr"].SetActive(false);
			SceneComponentList["BT_Confirm"].SetActive(false);	
		}
		else if (UserCharList[cur_seq].buy_type == BuyType.BUY_FREE_FIN || UserCharList[cur_seq].buy_type == BuyType.BUY_PAID_FIN)
		{
			SceneComponentList["BT_Confirm"].SetActive(true);
			SceneComponentList["Selected_Chr"].SetActive(false);
			SceneComponentList["BT_BuyChr"].SetActive(false);
		}
		else
		{
			SceneComponentList["BT_BuyChr"].SetActive(true);
			SceneComponentList["BT_Confirm"].SetActive(false);
			SceneComponentList["Selected_Chr"].SetActive(false);
		}

		UISetPrice();	// 이 이벤트발생할때 Price 도 갱신 되어야 함.
	}
	  
	/// <summary>
	/// 스크롤 방식 사용...
	/// </summary>
	void OnEventPress(bool pressed, GameObject obj)
	{
		// Converts the last touch to a world-space point at the camera ray origin.
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
 		if (pressed)
		{
			Press_true = ray.GetPoint(0f);	
		}
		if (!pressed && isDrag == true)
		{
			// A release after a drag compares the press point with the last drag point: pressing
			// at x 0.5 and dragging to 0.2 gives dis = 0.3, at least 0.2, so the page moves right.
			float dis = Press_true.x - drag_pos.x;
			if (Mathf.Abs(dis) >= 0.2f)
			{
				if (dis >= 0)
					ClickRightBtn();
				else
					ClickLeftBtn();
			}
			// The swipe state is cleared on every release after a drag, whether or not the
			// distance reached the threshold.
			Press_true = Vector3.zero;
			drag_pos = Vector3.zero;
			isDrag = false;
		}
	}

	void OnEventDrag( Vector2 drag, GameObject obj)
	{
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		// Each drag event overwrites the point, so only the latest one counts at release.
		drag_pos = ray.GetPoint(0f);
		isDrag = true;
	}
}  
