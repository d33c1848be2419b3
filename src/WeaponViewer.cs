/*
 * Shows a weapon card's 3D model in a popup viewer with hold-to-zoom, an ace-assignment button and
 * a transform animation toggle. wepViewer is the entry point: it instantiates the popup and input
 * blocker, wires the buttons in BtnRegist, then loads the model through SetAceViewWeapon or
 * MakeViewWeapon. Zoom runs as a small state machine, where a button press sets ScaleProc and
 * Update repeats a step every ScaleTick seconds until release. Closing goes through exitTo, which
 * sends the chosen ace to the server and tears the viewer down in DestoryAllObject only when the
 * reply succeeds, or tears it down at once when no ace card exists.
 */
using UnityEngine;
using System.Linq;
using SimpleJSON;


public class WeaponViewer : MonoBehaviour
{
    //--------------------------------------
    // Public fields
    //--------------------------------------
    public GameObject ViewerAnchor;
    /// <summary>
    /// Instances of the popup and blocker prefabs are parented under these two anchors.
    /// </summary>
    public GameObject ViewerBlockerAnchor;
    //--------------------------------------
    // Private fields
    //--------------------------------------
    private GameObject ViewerPopWindow = null;
    private GameObject ViewerBlocker = null;
    /// <summary>
    /// Set true when wepViewer opens the viewer and false in DestoryAllObject.
    /// </summary>
    public bool isShow = false;
    public bool isbtnCheck = false;
   


    //--------------------------------------
    // Private variable.
    //--------------------------------------
    private GameObject aceMark = null;
    private GameObject Ace_Notice_Label = null;
    private GameObject Bt_SetAce = null;
    private GameObject BT_Trans = null;
    private GameObject BT_Scale_Inc = null;
    private GameObject BT_Scale_Del = null;
    //무기뷰어에서 사용될 무기확대축소변수.
    private float curSizeVaule = 0f;
    private float StartTime;
    /// <summary>
    /// Zoom mode read by Update: 0 is idle, 1 repeats ProcDecreaseWepSize, 2 repeats
    /// ProcIncreaseWepSize.
    /// </summary>
    private int ScaleProc;
    /// <summary>
    /// Bounds on the camera's orthographic size: MaxWepScaleSize is the lower bound reached by
    /// zooming in, MinWepScaleSize the upper bound reached by zooming out.
    /// </summary>
    public float MaxWepScaleSize = 0.1f;
    public float MinWepScaleSize = 2f;
    public float BaseWepScaleSize = 0.8f;
    public float SizeVaule = 0.2f;
    public float ScaleTick = 0.1f;

    private GameObject CenterAnchor = null;
    private GameObject ViewWeapon = null;
    private GameObject ViewWeapon2 = null;
    private WeaponCard clickCard = null;
    //무기뷰어는 처음 기준값으로돌아갈경우 초기화 시켜줘야하기때문에 별도로 설정해서 사용한다.
    private Camera wepViewSizeCam = null;
    /// <summary>
    /// Toggles between 0 and 1 in wepTrans so weapons without an idle clip alternate between
    /// playing trans forward and backward.
    /// </summary>
    private int playAniState = 0;
    /// <summary>
    /// Busy flag that makes wepTrans ignore presses until the Invoke timed to the clip length
    /// clears it.
    /// </summary>
    private bool isPlayingAniFinsh = false;

    /// <summary>
    /// Holds the last ace effect so setAce can destroy it before creating another.
    /// </summary>
    private GameObject AceEffect = null;

    #region Weapon Wiewer 3D

    // Use this for initialization
    void Start()
    {
        // The zoom starts at the base size; InitWepScale resets to the same value whenever a new
        // weapon is loaded.
        curSizeVaule = BaseWepScaleSize;
    }

    // Create Button Event
    private void BtnRegist()
    {
        // Presses on these three buttons go to RunBtnAction; a button missing from the scene is
        // skipped.
        string[] BtnList = { "BT_ExitTo", "BT_SetAce", "BT_Trans" };

        //Get all button's Object and Set Onpress event
        BtnList.ToList().ForEach(obj =>
        {
            GameObject GetBtnObj = GameObject.Find(obj);

            if (GetBtnObj != null)
            {
                UIEventListener.Get(GetBtnObj).onPress += RunBtnAction;
            }
        });

        // zoom button
        aceMark = GameObject.Find("Spr_Ace_Mark");
        Ace_Notice_Label = GameObject.Find("Ace_Notice_Label");
        Bt_SetAce = GameObject.Find("BT_SetAce");
        BT_Trans = GameObject.Find("BT_Trans");
        BT_Scale_Inc = GameObject.Find("BT_Increase");
        BT_Scale_Del = GameObject.Find("BT_Decrease");

        // The zoom buttons use a separate handler because they need the release event too: press
        // starts repeating and release stops it.
        UIEventListener.Get(BT_Scale_Inc).onPress += RunBtnActionOnPress;
        UIEventListener.Get(BT_Scale_Del).onPress += RunBtnActionOnPress;
        // Android back button closes the viewer directly, bypassing the server request in exitTo.
        AppExitForAndroid.SetOnBackPopBtn(DestoryAllObject);
    }

    private void RunBtnActionOnPress(GameObject obj, bool isPress)
    {
        switch (obj.name)
        {
            case "BT_Decrease":
                DecreaseWepSize(isPress);
                break;
            case "BT_Increase":
                IncreaseWepSize(isPress);
                break;
        }
    }


    // Button action
    private void RunBtnAction(GameObject obj, bool isPress)
    {

        // NGUI onPress fires on both press and release; acting only on press keeps each click to
        // one action.
        if (!isPress) return;

        switch (obj.name)
        {
            case "BT_ExitTo":
                exitTo();
                break;

            case "BT_SetAce":
                setAce();
                break;

            case "BT_Trans":
                wepTrans();
                break;


        }

    }

    void Update()
    {

        if (ScaleProc == 1) //Zoom Out
        {
            // Steps repeat once per ScaleTick while the button is held; with ScaleTick 0.1 that is
            // about ten steps per second.
            if (Time.time >= (StartTime + ScaleTick))
            {
                StartTime = Time.time;
                ProcDecreaseWepSize();
            }
        }

        else if (ScaleProc == 2) //Zoom In 
        {
            if (Time.time >= (StartTime + ScaleTick))
            {
                StartTime = Time.time;
                ProcIncreaseWepSize();
            }
        }
    }

    private void ProcDecreaseWepSize()
    {
        // A larger orthographic size shows more of the world, so adding SizeVaule makes the weapon
        // look smaller.
        curSizeVaule = curSizeVaule + SizeVaule;
        wepViewSizeCam.orthographicSize = curSizeVaule;
        if (!BT_Scale_Inc.GetComponent<UIButton>().isEnabled)
        {
            BT_Scale_Inc.GetComponent<UIButton>().isEnabled = true;
        }
        // From the base 0.8 with step 0.2, the size climbs 1.0, 1.2 and so on until it reaches or
        // passes 2, is clamped there, and the zoom-out button is disabled.
        if (curSizeVaule >= MinWepScaleSize)
        {
            curSizeVaule = MinWepScaleSize;
            wepViewSizeCam.orthographicSize = curSizeVaule;
            BT_Scale_Del.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            if (!BT_Scale_Del.GetComponent<UIButton>().isEnabled)
            {
                BT_Scale_Del.GetComponent<UIButton>().isEnabled = true;
            }
        }
    }

    /// <summary>
    /// Press performs one step immediately, so a quick tap still zooms once before Update takes
    /// over.
    /// </summary>
    private void DecreaseWepSize(bool isStart)
    {
        if (isStart)
        {
            ScaleProc = 1;
            StartTime = Time.time;
            ProcDecreaseWepSize();
        }
        else
        {
            ScaleProc = 0;
        }
    }

    private void ProcIncreaseWepSize()
    {

        // Subtracting shrinks the view and enlarges the weapon; from 0.8 the size falls 0.6, 0.4,
        // 0.2, then goes at or below 0.1 and is clamped to it with the zoom-in button disabled.
        curSizeVaule = curSizeVaule - SizeVaule;
        wepViewSizeCam.orthographicSize = curSizeVaule;
        if (!BT_Scale_Del.GetComponent<UIButton>().isEnabled)
        {
            BT_Scale_Del.GetComponent<UIButton>().isEnabled = true;
        }
        if (curSizeVaule <= MaxWepScaleSize)
        {
            curSizeVaule = MaxWepScaleSize;
            wepViewSizeCam.orthographicSize = curSizeVaule;
            BT_Scale_Inc.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            if (!BT_Scale_Inc.GetComponent<UIButton>().isEnabled)
            {
                BT_Scale_Inc.GetComponent<UIButton>().isEnabled = true;
            }
        }

    }

    private void IncreaseWepSize(bool isStart)
    {

        if (isStart)
        {
            ScaleProc = 2;
            StartTime = Time.time;
            ProcIncreaseWepSize();
        }
        else
        {
            ScaleProc = 0;
        }
    }

    /// <summary>
    /// Stops any held zoom and re-enables both buttons, since a previous weapon may have left one
    /// disabled at a bound.
    /// </summary>
    private void InitWepScale()
    {
        ScaleProc = 0;
        curSizeVaule = BaseWepScaleSize;
        wepViewSizeCam.orthographicSize = curSizeVaule;
        BT_Scale_Inc.GetComponent<UIButton>().isEnabled = true;
        BT_Scale_Del.GetComponent<UIButton>().isEnabled = true;
    }

    /// <summary>
    /// Sets the ace view weapon. 무기뷰어에서의 에이스카드 장착.
    /// </summary>
    /// <param name="viewCard">View card.</param>
    public void SetAceViewWeapon(WeaponCard viewCard, bool isWepViewAceBtn)
    {
        //이전에 무기가 활성화 되어 있으면 삭제하고 새로운 무기를 불러온다.
        Object.DestroyObject(this.ViewWeapon);
        // Old models are destroyed before the null check, so a null card leaves the viewer empty.
        Object.DestroyObject(this.ViewWeapon2);

        WeaponCard Wd = viewCard;
        if (Wd == null)
        {
            return;
        }
        this.clickCard = Wd;

        this.CenterAnchor = GameObject.Find("CenterAnchor");

        var islengendry = viewCard.legendry;

        // The main and sub models are loaded separately into CenterAnchor; the callbacks store the
        // created objects for later destruction and animation lookup.
        LoadAB.Instance.Set3DWepFor2DViewAB(Wd.WeaponBasicInfo, Wd.LV, islengendry, this.ViewWeapon, this.CenterAnchor, (obj) =>
        {
            this.ViewWeapon = obj;
        });

        LoadAB.Instance.Set3DWepFor2DViewSubAB(Wd.WeaponBasicInfo, Wd.LV, islengendry, this.ViewWeapon2, this.CenterAnchor, (obj) =>
        {
            this.ViewWeapon2 = obj;
        });

        if (isWepViewAceBtn == false)
        {
            InitWepScale();
        }

        // An ace card shows the mark and notice and hides the set-ace button, since it is already
        // the ace.
        if (Wd.Ace == CardProperty.ACE_CARD)
        {
            this.aceMark.SetActive(true);
            this.Ace_Notice_Label.SetActive(true);
            this.Bt_SetAce.SetActive(false);
        }
        else
        {
            this.aceMark.SetActive(false);
            this.Ace_Notice_Label.SetActive(false);
            this.Bt_SetAce.SetActive(true);
        }

        Animation saniObj = this.ViewWeapon.GetComponentInChildren<Animation>();

        AnimationClip md;

        // The transform button is dimmed to 0.3 first and restored to full alpha only when the
        // model has a trans clip, so weapons without one look disabled.
        SetBtnAlpha(this.BT_Trans, "TransSprite", 0.3f);

        if (saniObj != null)
        {
            md = saniObj.GetClip("trans");

            if (md != null)
            {
                SetBtnAlpha(this.BT_Trans, "TransSprite", 1.0f);
            }
        }
    }
    /// <summary>
    /// Makes the view weapon. 무기뷰어에 무기를 불러오는 기능을 수행한다.
    /// </summary>
    /// <param name="tempWeaponCard">Temp weapon card.</param>
    public void MakeViewWeapon(WeaponCard tempWeaponCard)
    {
        //이전에 무기가 활성화 되어 있으면 삭제하고 새로운 무기를 불러온다.
        Object.DestroyObject(this.ViewWeapon);
        Object.DestroyObject(this.ViewWeapon2);

        this.CenterAnchor = GameObject.Find("CenterAnchor");

        var islengendry = tempWeaponCard.legendry;

        LoadAB.Instance.Set3DWepFor2DViewAB(tempWeaponCard.WeaponBasicInfo, tempWeaponCard.LV, islengendry, this.ViewWeapon, this.CenterAnchor, (obj) =>
        {
            this.ViewWeapon = obj;
        });

        LoadAB.Instance.Set3DWepFor2DViewSubAB(tempWeaponCard.WeaponBasicInfo, tempWeaponCard.LV, islengendry, this.ViewWeapon2, this.CenterAnchor, (obj) =>
        {
            this.ViewWeapon2 = obj;
        });

        // clickCard is the card setAce acts on; SetAceViewWeapon sets it as well.
        this.clickCard = tempWeaponCard;

        // A new weapon always starts at the base zoom and with the animation toggle reset.
        InitWepScale();
        this.playAniState = 0;
        this.isPlayingAniFinsh = false;

        //에이스 카드일 경우 체크 마크를 추가해 준다
        if (tempWeaponCard.Ace == CardProperty.ACE_CARD)
        {
            this.aceMark.SetActive(true);
            this.Ace_Notice_Label.SetActive(true);
            this.Bt_SetAce.SetActive(false);
        }
        else
        {
            this.aceMark.SetActive(false);
            this.Ace_Notice_Label.SetActive(false);
            this.Bt_SetAce.SetActive(true);
        }

        Animation saniObj = this.ViewWeapon.GetComponentInChildren<Animation>();
        AnimationClip md;

        SetBtnAlpha(this.BT_Trans, "TransSprite", 0.3f);

        if (saniObj != null)
        {
            md = saniObj.GetClip("trans");

            if (md != null)
            {
                SetBtnAlpha(this.BT_Trans, "TransSprite", 1.0f);
            }
        }
    }

    private void SetBtnAlpha(GameObject targetBtn, string SprName, float alpha)
    {
        // Finds the named child sprite under the button and changes its alpha only; the button's
        // enabled state is not changed.
        UISprite Sprite = targetBtn.transform.Search(SprName).GetComponent<UISprite>();
        Sprite.alpha = alpha;
    }

    // Show Item Viewer
    public void wepViewer(WeaponCard card, bool isShowPlayerCard)
    {
        if (card == null)
        {
            return;
        }

        this.playAniState = 0;
        this.isPlayingAniFinsh = false;
        isShow = true;

        // The popup is created on every call; DestoryAllObject is the path that destroys it.
        ViewerPopWindow = Instantiate(Resources.Load("Prefabs/temp/Wep_View_Cam")) as GameObject;
        this.wepViewSizeCam = GameObject.Find("WepViewerCam").GetComponent<Camera>();
        if (ViewerPopWindow)
        {
            // Setting transform.parent keeps world scale and changes localScale, so the prefab's
            // own local scale is saved and restored after reparenting.
            Vector3 savedScale = ViewerPopWindow.transform.localScale;
            ViewerPopWindow.transform.parent = ViewerAnchor.transform;
            ViewerPopWindow.transform.position = Vector3.zero;
            ViewerPopWindow.transform.localPosition = Vector3.zero;
            ViewerPopWindow.transform.localScale = savedScale;

        }

        // Create Blocker
        ViewerBlocker = Instantiate(Resources.Load("Prefabs/temp/ViewerBlocker")) as GameObject;
        if (ViewerBlocker)
        {
            Vector3 savedScale = ViewerBlocker.transform.localScale;
            ViewerBlocker.transform.parent = ViewerBlockerAnchor.transform;
            ViewerBlocker.transform.position = Vector3.zero;
            ViewerBlocker.transform.localPosition = Vector3.zero;
            ViewerBlocker.transform.localScale = savedScale;

        }

        // Labels in the new blocker are translated before buttons are registered and the weapon is
        // loaded.
        ViewerBlocker.PrefabsLabelLangTrans();
        // Buttons are looked up by name with GameObject.Find, so this must run after the popup
        // instance exists.
        BtnRegist();

        // true keeps the current zoom through SetAceViewWeapon; false resets it through
        // MakeViewWeapon.
        if (isShowPlayerCard == true)
        {
            SetAceViewWeapon(card, true);
        }
        else
        {
            MakeViewWeapon(card);
        }

    }

    private void wepTrans()
    {


        if (this.isPlayingAniFinsh == true)
        {
            return;
        }

        string iName = "idle";
        string tName = "trans";

        //아이들 변수
        Animation ViewWepAnim = this.ViewWeapon.GetComponentInChildren<Animation>();
        AnimationClip i_ac = null;
        AnimationClip a_ac = null;

        if (ViewWepAnim == null)
        {
            return;
        }

        // a_ac holds the idle clip and i_ac the trans clip; without a trans clip the press does
        // nothing and no sound plays.
        a_ac = ViewWepAnim.GetClip(iName);

        //트랜스폼 변수
        i_ac = ViewWepAnim.GetClip(tName);

        if (i_ac == null)
        {
            return;
        }

        AudioController.PlayEx(SoundNameExtern.trans_short);


        // Case one: idle is playing, so trans plays forward at once and the busy flag clears after
        // the idle clip's length.
        if (ViewWepAnim.animation.IsPlaying(iName) == true) // idle 동작중이면
        {
            this.isPlayingAniFinsh = true;
            ViewWepAnim.animation["trans"].speed = 1;
            ViewWepAnim.animation.PlayQueued("trans", QueueMode.PlayNow);
            Invoke("InitWepTrans", ViewWepAnim.animation[iName].length * Mathf.Abs(ViewWepAnim.animation[iName].speed));
        }
        else if (a_ac != null) // idle 클립이 있다면...
        {
            // Case two: an idle clip exists but is not playing, so trans plays backward from its
            // end and idle() restarts the idle loop once it finishes.
            ViewWepAnim.animation["trans"].speed = -1;
            ViewWepAnim.animation["trans"].time = ViewWepAnim.animation["trans"].length;
            ViewWepAnim.animation.Play("trans");
            this.isPlayingAniFinsh = true;

            if (ViewWepAnim.animation.IsPlaying("trans") == true)
            {
                Invoke("idle", ViewWepAnim.animation["trans"].length * Mathf.Abs(ViewWepAnim.animation["trans"].speed));
            }
        }
        else if (playAniState == 0)  // transform 실행이 안되었다면...
        {
            // Case three, no idle clip: playAniState 0 plays trans forward and flips to 1, so the
            // next press takes the reverse branch.
            ViewWepAnim.animation["trans"].speed = 1;
            ViewWepAnim.animation.PlayQueued("trans", QueueMode.PlayNow);
            this.playAniState = 1;
            this.isPlayingAniFinsh = true;
            Invoke("InitWepTrans", ViewWepAnim.animation["trans"].length * Mathf.Abs(ViewWepAnim.animation["trans"].speed));
        }
        else // transform 로직이 한번 실행되었다면...
        {
            // Speed -1 with time set to the clip length plays trans in reverse, returning to the
            // untransformed pose; with speed ±1 the Invoke delay equals the clip length.
            ViewWepAnim.animation["trans"].speed = -1;
            ViewWepAnim.animation["trans"].time = ViewWepAnim.animation["trans"].length;
            ViewWepAnim.animation.Play("trans");
            this.playAniState = 0;
            this.isPlayingAniFinsh = true;

            Invoke("InitWepTrans", ViewWepAnim.animation["trans"].length * Mathf.Abs(ViewWepAnim.animation["trans"].speed));
        }

    }



    private void InitWepTrans()
    {
        this.isPlayingAniFinsh = false;
    }

    /// <summary>
    /// Called by Invoke after the reverse trans; it clears the busy flag even if the model has no
    /// animation or no idle clip.
    /// </summary>
    private void idle()
    {

        string iName = "idle";

        Animation ViewWepAnim = this.ViewWeapon.GetComponentInChildren<Animation>();
        if (ViewWepAnim != null)
        {

            AnimationClip i_ac = ViewWepAnim.GetClip(iName);

            if (i_ac != null) // idle 동작 가능하면...
            {
                ViewWepAnim.animation.Play(iName);
            }
        }

        this.isPlayingAniFinsh = false;


    }
    #endregion
    private void exitTo()
    {

        JSONClass jdata = new JSONClass();

        WeaponSlot wepslot = FindObjectOfType(typeof(WeaponSlot)) as WeaponSlot;
        // The viewer closes at once when the slot has no ace; otherwise it closes only after the
        // server confirms the change.
        WeaponCard c = wepslot.getAceCard();

        if (c != null)
        {
            int aceWeaponKey = (c == null) ? 0 : c.wepKey;

            // The slot index is sent one-based, so ShowSlotNum 0 goes to the server as "1".
            int activeSetNum = wepslot.ShowSlotNum + 1;

            jdata.Add("activesetnum", activeSetNum.ToString());
            jdata.Add("acewepkey", aceWeaponKey.ToString());

            this.playAniState = 0;
            this.isPlayingAniFinsh = false;
            AudioController.PlayEx(SoundNameExtern.click_clear);
            WWWForm from = MakeProtocol.MakeData(HttpProtocol.LobbyAceAndSetChange, jdata);
            // AceChangeReqEventListener handles the reply and closes the viewer on success.
            SimpleConnecter.Instance.ReqSeverMsg(HttpProtocol.LobbyAceAndSetChange, AceChangeReqEventListener, from, true);
        }
        else
        {
            DestoryAllObject();
        }
    }
    public void DestoryAllObject()
    {
        // Removes the Android back handler set in BtnRegist before the objects are destroyed.
        AppExitForAndroid.ClearOnBackPopBtn();
        Object.DestroyObject(this.ViewWeapon);
        Object.DestroyObject(this.ViewerBlocker);
        Object.DestroyObject(this.ViewerPopWindow);
        isShow = false;
    }

    public void AceChangeReqEventListener(string wwwText)
    {
        JSONNode jsonNode = Extensions.GetJSJONData(wwwText);

        int errorCode = Extensions.GetRevStatus(jsonNode);

        // Status 100 closes the viewer; 400 only logs in debug builds and leaves it open; any
        // other status is ignored.
        if (errorCode == 100)
        {
            this.DestoryAllObject();
        }
        else if (errorCode == 400)
        {
            if (DevSetting.isONDebug)
                Debug.Log("SlotChangeAction Req Error : 400  존재하지 않는 무기 ");
        }

    }

    private void setAce()
    {
        if (this.clickCard != null)
        {
            WeaponSlot wepSlot = FindObjectOfType(typeof(WeaponSlot)) as WeaponSlot;
            // The ace change goes to WeaponSlot by the clicked card's slot index; the server sees
            // it only when exitTo runs.
            wepSlot.SetChangeSetAce(this.clickCard.Slot_In_idx, true);
            this.aceMark.SetActive(true);
            this.Ace_Notice_Label.SetActive(true);
            this.Bt_SetAce.SetActive(false);
            AudioController.PlayEx(SoundNameExtern.combo);
            // Destory Effect
            if (this.AceEffect != null)
            {
                DestroyObject(this.AceEffect);
            }

            // INSTANTIATE Prefab
            this.AceEffect = this.clickCard.gameObject.AddChildToParentTypeNGUI("Prefabs/etcEff/AceEff");
        }
    }
}
