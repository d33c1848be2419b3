/*
 * Runs the gacha scene's screen. Start fills in a default scene entry when none is set, readies
 * the weapon manager, wires the buttons, fills labels from QueryDataManager.gachasceneData and
 * attaches the banner images. UISet must run before AttachGachaBanner, because both that method
 * and the label code read GaChaDic, which UISet fills. Button clicks are routed by object name to
 * draw requests. A single draw uses a ticket when one is left; otherwise it, and the eleven draw,
 * first asks for confirmation in a yes/no popup kept in YesNoPop.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GaChaManager : MonoBehaviour
{

    /// <summary>
    /// Maps the names of objects tagged "gacha_scene" to the objects, filled once in UISet; two
    /// tagged objects with the same name would make Add throw.
    /// </summary>
    Dictionary<string,GameObject> GaChaDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Holds the confirmation popup now shown; each new popup overwrites it, and the yes and no
    /// handlers destroy it.
    /// </summary>
    GameObject YesNoPop;
    
    void Start()
    {
        Extensions.SetScreenAndAudioController();

		// When no scene is recorded as current, GACHA is registered with the data "test" so later
		// scene moves have a current scene to leave from.
		if(SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
		{
			SceneManager.SetCurrentScene(SCENE_INFO.GACHA, null);
			SceneManager.SetData(SCENE_INFO.GACHA, "test");	
		}

        WeaponManager.Instance.SetWeaponManager();
        RegistBtn();
        // Must come before AttachGachaBanner, which indexes GaChaDic and would throw
        // KeyNotFoundException on an empty dictionary.
        UISet();
        AttachGachaBanner();
    }

    void AttachGachaBanner()
    {
        // Banners without an img_url are skipped; the type picks the target objects by name, e.g.
        // type 1 gives "Attach_Img_01" and "Temp_Img_01".
        QueryDataManager.gachasceneData.BannerList.ForEach(obj =>
        {
            string img_url = obj.img_url;
            int type = obj.type;
            if (img_url != null)
            {
                string attach_name = string.Format("Attach_Img_0{0}", type);
                string temp_name = string.Format("Temp_Img_0{0}", type);

                // A new DonwLoadSaveTexture component is added to the attach object for every
                // banner handled.
                DonwLoadSaveTexture download = GaChaDic[attach_name].AddComponent<DonwLoadSaveTexture>();
                Texture2D texture = download.LoadTextureFromLocalDisk(img_url);
                // A texture already on local disk is attached at once and the placeholder hidden;
                // otherwise SaveAndAttachTexture runs as a coroutine on this component with both
                // objects.
                if (texture != null)
                {
                    GaChaDic[temp_name].SetActive(false);
                    download.AttachTexture(texture, GaChaDic[attach_name]);
                }
                else
                {
                    StartCoroutine(download.SaveAndAttachTexture(img_url, GaChaDic[attach_name], GaChaDic[temp_name]));
                }
            }


        });

    }

    /// <summary>
    /// Missing click buttons are skipped, but BT_CoinShop and BT_BackToMain are used without a null
    /// check; the Android back key also leads to MoveBackScene.
    /// </summary>
    void RegistBtn()
    {
        string[] array = new string[6] { "BT_Ticket", "BT_11Gacha", "BT_PointGacha",
                                        "BT_Banner01","BT_Banner02","BT_Banner03" };

        List<string> funcButtons = array.ToList();
        funcButtons.ForEach(obj =>
        {
            GameObject btn = GameObject.Find(obj);
            if (btn != null)
            {
                UIEventListener.Get(btn).onClick += RunBtnActionClick;
            }

        });
        
        
        GameObject coinBtn = GameObject.Find("BT_CoinShop");
        UIEventListener.Get(coinBtn).onPress += RunBtnActionPress;

        GameObject backBtn = GameObject.Find("BT_BackToMain");
        UIEventListener.Get(backBtn).onPress += RunBtnActionPress;

        AppExitForAndroid.SetOnMainBackBtn(MoveBackScene);

    }
    void RunBtnActionPress(GameObject obj, bool isPress)
    {
        // Only the press-down event acts, so releasing the button does not trigger a second scene
        // move.
        if (!isPress) return;

        if (obj.name.Equals("BT_CoinShop"))
        {
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.COIN_SHOP, null, null);
        }
        else if (obj.name.Equals("BT_BackToMain"))
        {
            MoveBackScene();
        }
    }
    void MoveBackScene()
    {
        // Throws at the next line if no BtnSecenLoadManager exists in the scene.
        BtnSecenLoadManager SceneLoadMgr = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        SceneLoadMgr.MoveBackScene(null);
    }
    void RunBtnActionClick(GameObject obj)
    {
        switch (obj.name)
        {
            case "BT_Ticket":
                ConnectingOneGacha();
                break;
            case "BT_11Gacha":
                Connecting11Gacha();
                break;
            case "BT_PointGacha":
                ConnectingStuffGacha();
                break;
            // Each banner button opens the page of the banner whose type is one lower than its
            // number, e.g. BT_Banner02 uses type 1 and WebViewType.Gacha_11.
            case "BT_Banner01":
                BannerData data00 = QueryDataManager.gachasceneData.BannerList.Find(finder =>
                { return finder.type == 0; });
                PlugInManager.Instance.SetWebView(WebViewType.Gacha_1, data00.page_num, null);
                break;
            case "BT_Banner02":
                BannerData data01 = QueryDataManager.gachasceneData.BannerList.Find(finder =>
                { return finder.type == 1; });
                PlugInManager.Instance.SetWebView(WebViewType.Gacha_11, data01.page_num, null);
                break;
            case "BT_Banner03":
                BannerData data02 = QueryDataManager.gachasceneData.BannerList.Find(finder =>
                { return finder.type == 2; });
                PlugInManager.Instance.SetWebView(WebViewType.Gacha_stuff, data02.page_num, null);
                break;

        }
    }

    void UISet()
    {
        GaChaSceneData data = QueryDataManager.gachasceneData;
        GameObject[] objList = GameObject.FindGameObjectsWithTag("gacha_scene");

        objList.ToList().ForEach(obj =>
        {
            GaChaDic.Add(obj.name, obj);

        });

        GaChaDic["Paid_Coin_Count"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(data.curhunterCoin);

        // Shows one Ticket_active object per point: with Gacha_point 2, Ticket_active_3 to 5 are
        // hidden, and at 5 or more none are; nothing here re-activates them.
        for (int i = 0; i < 5; i++)
        {
            string key = string.Format("Ticket_active_{0}", i + 1);
            if (i >= data.Gacha_point)
            {
                GaChaDic[key].SetActive(false);
            }
        }

        GaChaDic["Stuff_count"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(data.stuff_point);
        GaChaDic["Ticket_Count"].GetComponent<UILabel>().text = data.Ticket_cnt.ToString();
        GaChaDic["cur_wep_cnt"].GetComponent<UILabel>().text = data.cur_weapon_cnt.ToString();
        GaChaDic["max_wep_cnt"].GetComponent<UILabel>().text = data.max_weapon_cnt.ToString();

        GaChaDic["1Gacha_name"].GetComponent<UILabel>().text = data.gachaOneName;
        GaChaDic["11Gacha_name"].GetComponent<UILabel>().text = data.gacha11Name;
        GaChaDic["StuffName"].GetComponent<UILabel>().text = data.stuffName;
        GaChaDic["Max_count"].GetComponent<UILabel>().text = Extensions.MakeNumberComma(data.MaxStuff);

    }

    /// <summary>
    /// Sets the tutorial draw count to 1 before requesting the move, using the retry variant that
    /// also takes string.Empty.
    /// </summary>
    public void ConnectingOnTutorialGacha()
    {
        GPlayer.TutorailGachaCount = 1;
        BtnSecenLoadManager SceneLoadMgr = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        MoveSceneCtrl.Instance.ReqSceneMoveOutAniRetry(SCENE_INFO.CRAFTING__TUTORIAL_ONE,
            SceneLoadMgr.PlayListOutAnimation, null, text => ShowDrawRefusal(text, InfoText.LABEL_TUTORIAL_GACHA_ERROR), string.Empty);
    }


    void ConnectingOneGacha()
    {
        // Reset first so a true left from an earlier draw does not carry over when no ticket is
        // left.
        QueryDataManager.gachasceneData.useTicket = false;
        if (QueryDataManager.gachasceneData.Ticket_cnt > 0)
        {
            QueryDataManager.gachasceneData.useTicket = true;
            // The free ticket use is reported before the scene move is requested, so it is
            // reported even if the server later refuses the draw.
            LeadBoardWithAchievements.Instance.UseFreeTicket();
            BtnSecenLoadManager SceneLoadMgr = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
            MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.CRAFTING_ONE,
                SceneLoadMgr.PlayListOutAnimation, null, text => ShowDrawRefusal(text, InfoText.LABEL_NOT_ENOUGH_TICKET));
        }
        else
        {
            // With no ticket, the single price is formatted into the confirmation text, and the
            // popup is registered so the Android back key can close it.
            YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
            string msg = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_GACHA_CONTINUE), QueryDataManager.gachasceneData.gachaOnePrice);
            YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(msg, Gacha_OneYes, Gacha_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);

            AppExitForAndroid.SetOnBackPopBtnGameObject(YesNoPop);
        }
    }

    void Gacha_OneYes()
    {
        // The popup is destroyed before the move so it does not stay over the outgoing scene.
        DestroyObject(YesNoPop);
        BtnSecenLoadManager SceneLoadMgr = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.CRAFTING_ONE,
            SceneLoadMgr.PlayListOutAnimation, null, text => ShowDrawRefusal(text, InfoText.LABEL_NOT_ENOUGH_HUNTER_COIN));
    }

    void Gacha_No()
    {
        DestroyObject(YesNoPop);
    }

    /// <summary>
    /// The eleven draw always asks for confirmation, with gacha11Price in the message, whatever the
    /// ticket count.
    /// </summary>
    void Connecting11Gacha()
    {
        YesNoPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/CommYesNoMsgPop", PopUpSeq.seq_2);
        string msg = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_GACHA_CONTINUE), QueryDataManager.gachasceneData.gacha11Price);
        YesNoPop.GetComponent<YesNoMsgPop>().SetMsgPop(msg, Gacha_11Yes, Gacha_No, SoundNameExtern.click_equip, SoundNameExtern.click_clear);

        AppExitForAndroid.SetOnBackPopBtnGameObject(YesNoPop);

    }

    void Gacha_11Yes()
    {
        DestroyObject(YesNoPop);
        BtnSecenLoadManager SceneLoadMgr = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.CRAFTING_11,
            SceneLoadMgr.PlayListOutAnimation, null, text => ShowDrawRefusal(text, InfoText.LABEL_NOT_ENOUGH_HUNTER_COIN));


    }

    /// <summary>
    /// The point draw asks for no confirmation; a shortage is only reported through the refusal
    /// callback.
    /// </summary>
    void ConnectingStuffGacha()
    {
        BtnSecenLoadManager SceneLoadMgr = FindObjectOfType(typeof(BtnSecenLoadManager)) as BtnSecenLoadManager;
        MoveSceneCtrl.Instance.ReqSceneMoveOutAni(SCENE_INFO.CRAFTING_STUFF,
            SceneLoadMgr.PlayListOutAnimation, null, text => ShowDrawRefusal(text, InfoText.NOT_ENOUGH_STUFF_POINT));
    }

    /// <summary>
    /// A draw the server refuses leaves the player in the gacha scene with what the draw lacked.
    /// </summary>
    void ShowDrawRefusal(string wwwText, InfoText lacking)
    {
        // Only status 100 counts as accepted; any other status shows a warning with the message
        // chosen by the caller.
        if (wwwText.GetJSJONData().GetRevStatus() != 100)
            Extensions.SetPopToSetMessage(lacking, MSG_POP_TYPE.Warning);
    }
}
