/*
 * Runs the stat-point pop-up, where a player moves unspent points into stamina or soul. Start
 * wires the six buttons, hides the scene objects listed by GamePopMgr and binds the back key to
 * cancel. The labels are filled through SetCurrentStamina, SetCurrentSoul and SetCurrentPoint; the
 * last one also sets the pool the buttons draw from. msgEditConfirm sends the new maxima to the
 * server. On success, ReqEditConfirm closes the pop-up, restores the hidden objects and raises
 * OnEventOnClose.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class StatusEditManager : MonoBehaviour {

    /// <summary>
    /// Listeners receive the stamina and soul maxima last sent; both are 0 if no confirm was sent.
    /// </summary>
    public delegate void EventOnClose(int max_stamina, int max_soul);
    public event EventOnClose OnEventOnClose;
    
    /// <summary>
    /// Every move keeps Added_Stamina + Added_Soul + currentPoint equal to the value last passed to
    /// SetCurrentPoint, provided it was called before any move.
    /// </summary>
    int Added_Stamina = 0;
    int Added_Soul = 0;

    int currentPoint;
    /// <summary>
    /// Label mirrors. After a move, staAdd or staMinus holds the current Added_Stamina, and
    /// minusPoint or addPoint holds the remaining pool.
    /// </summary>
    int staAdd;
    int staMinus;
    int addPoint;
    int minusPoint;
    int soulAdd;
    int soulMinus;

    int confirmStamina;
    int confirmSoul;
    int confirmPoint;

    List<GameObject> StateusEditPopHideActiveList = new List<GameObject>();

    ProfileSceneMgr promrg;

    int Send_EditmaxStamina;
    int Send_EditmaxSoul;

    string[] BtnNames = { "BT_StaminaPlus",
        "BT_StaminaMinus",
        "BT_StaminaAll",
        "BT_SoulPlus",
        "BT_SoulMinus",
        "BT_SoulAll" };

    void Start()
    {
        // Buttons missing from the scene are skipped. GameObject.Find does not return inactive
        // objects.
        BtnNames.ToList().ForEach(obj =>
                                {
            var Btn = GameObject.Find(obj);
            if (Btn != null)
            {
                UIEventListener.Get(Btn).onPress += RunBtnAction;
            }
        });
        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.USER_PROFILE)
        {
            // promrg is set only on the profile scene and is used only there, in ReqEditConfirm.
            promrg = (FindObjectOfType(typeof(ProfileSceneMgr)) as ProfileSceneMgr);
        }
        var guiManager = (FindObjectOfType(typeof(GamePopMgr)) as GamePopMgr);
        // Uses GamePopMgr's list, so the objects hidden here are the same ones SetSceneUIActive
        // restores.
        StateusEditPopHideActiveList = guiManager.StateusEditPopHideActiveList;
        
        
        SetSceneUIHide();
        AppExitForAndroid.SetOnBackPopBtn(msgEditCancel);

        TutorialManager.Instance.CheckOnceTutorial(TutorialDefine.first_level_up);
        
    }

    public void SetCurrentStamina(int c_Stamina)
	{
        var c_sta = GameObject.Find("Sta_Num").GetComponent<UILabel>();
        c_sta.text = c_Stamina.ToString();

    }

    public void SetCurrentSoul(int c_Soul)
	{
        var c_soul = GameObject.Find("Soul_Num").GetComponent<UILabel>();
        c_soul.text = c_Soul.ToString();
    }

    public void SetCurrentPoint(int c_Point)
    {
        var c_point = GameObject.Find("Point_Label").GetComponent<UILabel>();
        c_point.text = c_Point.ToString();
        // currentPoint starts at 0, so every add is refused until this has been called.
        currentPoint = c_Point;        
    }

    void RunBtnAction(GameObject go, bool isPress)
    {
		if(!isPress)
		{
			return;
		}
		
		// Acts only on press-down; each button name dispatches to one handler.
		switch(go.name)
		{
			case "BT_StaminaPlus" :
				staminaPlus(go);
				break;
			case "BT_StaminaMinus" :
				staminaMinus(go);
				break;
			case "BT_StaminaAll" :
				staminaAll(go);
				break;
			case "BT_SoulPlus" :
				soulPlus(go);
				break;
			case "BT_SoulMinus" :
				soulSubtract(go);
				break;
			case "BT_SoulAll" :
				soulAll(go);
				break;
			default : break;
				
		}

    }

    void staminaPlus(GameObject go)
    {
        // Moves one point from the pool to stamina per press; with 0 left, nothing changes.
        if (currentPoint > 0)
        {
            Added_Stamina++;
            currentPoint--;
            staAdd = Added_Stamina;
            minusPoint = currentPoint;

            var pp = GameObject.Find("Point_Label").GetComponent<UILabel>();
            pp.text = minusPoint.ToString();

            var ps = GameObject.Find("Added_Sta_Num").GetComponent<UILabel>();
            ps.text = staAdd.ToString();
        }
        else
        {
            if (DevSetting.isONDebug)
            {
                Debug.Log("not enough point");
            }
        }
    }

    void staminaMinus(GameObject go)
    {
        // Only points added in this pop-up can be taken back, so the stamina sent never drops
        // below the stored maximum.
        if (Added_Stamina > 0)
        {
            Added_Stamina--;
            currentPoint++;
            staMinus = Added_Stamina;
            addPoint = currentPoint;

            var pp = GameObject.Find("Point_Label").GetComponent<UILabel>();
            pp.text = addPoint.ToString();

            var ps = GameObject.Find("Added_Sta_Num").GetComponent<UILabel>();
            ps.text = staMinus.ToString();
        }
        else
        {
            if (DevSetting.isONDebug)
            {
                Debug.Log("not enough point");
            }
        }
    }

    void staminaAll(GameObject go)
    {
        if (currentPoint > 0)
        {
            // Moves the whole pool at once. For example, with 5 points left and 2 already added,
            // Added_Stamina becomes 7 and 0 points remain.
            Added_Stamina += currentPoint;
            currentPoint = 0;
            staAdd = Added_Stamina;
            minusPoint = currentPoint;

            var pp = GameObject.Find("Point_Label").GetComponent<UILabel>();
            pp.text = minusPoint.ToString();

            var ps = GameObject.Find("Added_Sta_Num").GetComponent<UILabel>();
            ps.text = staAdd.ToString();
        }
        else
        {
            if (DevSetting.isONDebug)
            {
                Debug.Log("not enough point");
            }
        }
    }

    void soulPlus(GameObject go)
    {
        if (currentPoint > 0)
        {
            Added_Soul++;
            currentPoint--;
            soulAdd = Added_Soul;
            minusPoint = currentPoint;

            var pp = GameObject.Find("Point_Label").GetComponent<UILabel>();
            pp.text = minusPoint.ToString();

            var ps = GameObject.Find("Added_Soul_Num").GetComponent<UILabel>();
            ps.text = soulAdd.ToString();
        }
        else
        {
            if (DevSetting.isONDebug)
            {
                Debug.Log("not enough point");
            }
        }
    }

    void soulSubtract(GameObject go)
    {
        if (Added_Soul > 0)
        {
            // Mirrors staminaMinus for soul: only this pop-up's additions can be returned to the
            // pool.
            Added_Soul--;
            currentPoint++;
            soulMinus = Added_Soul;
            addPoint = currentPoint;

            var pp = GameObject.Find("Point_Label").GetComponent<UILabel>();
            pp.text = addPoint.ToString();

            var ps = GameObject.Find("Added_Soul_Num").GetComponent<UILabel>();
            ps.text = soulMinus.ToString();
        }
        else
        {
            if (DevSetting.isONDebug)
            {
                Debug.Log("not enough point");
            }
        }
    }

    void soulAll(GameObject go)
    {
        if (currentPoint > 0)
        {
            // Same as staminaAll, but for soul.
            Added_Soul += currentPoint;
            currentPoint = 0;
            soulAdd = Added_Soul;
            minusPoint = currentPoint;

            var pp = GameObject.Find("Point_Label").GetComponent<UILabel>();
            pp.text = minusPoint.ToString();

            var ps = GameObject.Find("Added_Soul_Num").GetComponent<UILabel>();
            ps.text = soulAdd.ToString();
        }
        else
        {
            if (DevSetting.isONDebug)
            {
                Debug.Log("not enough point");
            }
        }
    }

    void msgEditConfirm()
    {
        SimpleJSON.JSONClass jsonClass = new SimpleJSON.JSONClass();

        // The new maxima are the stored ones plus this pop-up's additions. For example,
        // Max_Stamina 100 with 3 added sends 103. The remaining pool is sent too.
        Send_EditmaxStamina = QueryDataManager.stateDivInfoData.Max_Stamina + Added_Stamina;
        Send_EditmaxSoul = QueryDataManager.stateDivInfoData.Max_Soul + Added_Soul;
        var sendMaxStamina = string.Format("{0}", Send_EditmaxStamina);
        var sendMaxSoul = string.Format("{0}", Send_EditmaxSoul);
        var sendRemainPoint = string.Format("{0}", currentPoint);
        jsonClass.Add("editmaxstminacnt", sendMaxStamina);
        jsonClass.Add("editmaxsoulcnt", sendMaxSoul);
        jsonClass.Add("remainstatepoint", sendRemainPoint);
		

        WWWForm sendWWWForm = MakeProtocol.MakeData(HttpProtocol.Player_State_Div_Update_Req, jsonClass);
        // The server reply is handled by ReqEditConfirm.
        SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.Player_State_Div_Update_Req, ReqEditConfirm, sendWWWForm);
    }

    void ReqEditConfirm(string wwwText)
    {
        var SeverNode = Extensions.GetJSJONData(wwwText);
        int revStatus = Extensions.GetRevStatus(SeverNode);

        // On status 100, the added counts are reset, hidden objects are restored and the pop-up is
        // destroyed. On the profile scene, the remaining points are also written back so
        // CheckPoint can refresh the status button. Status 400 shows a warning and keeps the
        // pop-up open; other statuses change nothing.
        if (revStatus == 100)
        {
            Added_Soul = 0;
            soulAdd = 0;
            Added_Stamina = 0;
            staAdd = 0;
            SetSceneUIActive();
            Destroy(gameObject);
            AppExitForAndroid.ClearOnBackPopBtn();

            if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.USER_PROFILE)
            {
                QueryDataManager.playerProfileData.NewStateCount = currentPoint;
                promrg.CheckPoint();
            }
            if (OnEventOnClose != null)
            {
                // Passes the maxima that were just sent.
                OnEventOnClose(Send_EditmaxStamina, Send_EditmaxSoul);
            }
        }
        else if (revStatus == 400)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_STATE_DIV_ERR, MSG_POP_TYPE.Warning);
        }
    }

    void msgEditCancel()
    {
        // Cancel discards pending additions by destroying the pop-up. The event reports the values
        // from the last confirm, or 0 if there was none. Unity's Destroy takes effect at the end
        // of the frame, so the calls after it still run.
        AppExitForAndroid.ClearOnBackPopBtn();
        Destroy(gameObject);
        SetSceneUIActive();
        if (OnEventOnClose != null)
        {
            OnEventOnClose(Send_EditmaxStamina, Send_EditmaxSoul);
        }
    }

    void SetSceneUIHide()
    {
        StateusEditPopHideActiveList.ForEach(obj => obj.SetActive(false));

    }

    void SetSceneUIActive()
    {
        StateusEditPopHideActiveList.ForEach(obj => obj.SetActive(true));
    }
}
