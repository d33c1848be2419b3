/*
 * Shows a weapon from chat in a popup with its stats and a 3D model. The user can zoom by holding
 * two buttons and play a "trans" animation on the model. wepViewer is the entry point: it spawns
 * the popup and blocker prefabs, finds the viewer camera, registers buttons, fills the labels and
 * loads the model. Zoom works by changing the camera's orthographic size. A press does one step at
 * once, and Update repeats the step every ScaleTick seconds until release. Exit destroys the
 * spawned objects and then calls the onClose callback that wepViewer stored.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class WeaponViewerForChat : MonoBehaviour
{
    /// <summary>
    /// Parent for the spawned popup window prefab.
    /// </summary>
    public GameObject ViewerAnchor;
    /// <summary>
    /// Parent for the spawned blocker prefab.
    /// </summary>
    public GameObject ViewerBlockerAnchor;

    GameObject ViewerPopWindow;
    GameObject ViewerBlocker;

    /// <summary>
    /// Set true by wepViewer and false by DestoryAllObject.
    /// </summary>
    public bool isShow;
    public bool isbtnCheck;
    GameObject BT_Trans;
    GameObject BT_Scale_Inc;
    GameObject BT_Scale_Del;
    float curSizeVaule;                             // 무기 보기 사이즈
    /// <summary>
    /// A smaller orthographic size shows the weapon larger, so the zoom-in limit is numerically
    /// below the zoom-out limit.
    /// </summary>
    public float MaxWepScaleSize = 0.1f;            // 무기 보기 최대 확대 시 카메라 사이즈
    public float MinWepScaleSize = 2f;              // 무기 보기 최대 축소 시 카메라 사이즈
    public float BaseWepScaleSize = 0.8f;           // 무기 보기 기존 사이즈
    public float SizeVaule = 0.2f;                  // 스케일값
    public float ScaleTick = 0.1f;                  // 틱값

    float StartTime = 0.0f;                         // 스타트 타임
    /// <summary>
    /// 0 means no zoom button held, 1 means the decrease button is held (size grows), 2 means the
    /// increase button is held (size shrinks).
    /// </summary>
    int ScaleProc = 0;                              // 상태값

    GameObject CenterAnchor;
    GameObject ViewWeapon;
    GameObject ViewWeapon2;
    Camera wepViewSizeCam;

    /// <summary>
    /// Only used when the model has no idle clip: 0 means the next toggle plays trans forward, 1
    /// means it plays trans reversed.
    /// </summary>
    int playAniState = 0;
    /// <summary>
    /// Works as a lock for wepTrans. It is cleared later through Invoke by InitWepTrans or idle.
    /// </summary>
    bool isPlayingAniFinsh = false;                 // 애니메이션 재생 중인지 체크

    // 유니크 무기 이름 리스트
    static readonly Dictionary<string, int> SpecialUniqueWepName = new Dictionary<string, int>() {
		{"Zhu_Long", 0},
        {"Shu2_ChungJang", 0},
	};
    static readonly Dictionary<string, int> SpecialUniqueSecondWepName = new Dictionary<string, int>() {
		{"Zhu_Long_sub_01", 0},
        {"Shu2_ChungJang_sub_01", 0},
	};

    public delegate void  OnClose();
    event OnClose onClose;

    void Start()
    {
        curSizeVaule = BaseWepScaleSize;        // 초기화
    }

    /// <summary>
    /// Looks up the chat labels by name in the scene, so the popup prefab must already be
    /// instantiated.
    /// </summary>
    void SetUI_Info(Weapon WeaponInfo)
    {
        GameObject.Find("Chat_Atk_Value").GetComponent<UILabel>().text = WeaponInfo.MaxAttack.ToString();
        GameObject.Find("Chat_Hp_Value").GetComponent<UILabel>().text = WeaponInfo.MaxHp.ToString();
        GameObject.Find("Chat_Cost_Weapon").GetComponent<UILabel>().text = WeaponInfo.SpendCost.ToString();
        GameObject.Find("Chat_Wep_Explain").GetComponent<UILabel>().text = WeaponInfo.Explain;
        GameObject.Find("Chat_Wep_Name").GetComponent<UILabel>().text = string.Format("Lv.{0} {1}", WeaponInfo.MaxLevel, WeaponInfo.name);
        GameObject.Find("Chat_Max_Level").GetComponent<UILabel>().text = WeaponInfo.MaxLevel.ToString();

        GameObject gradeImage = GameObject.Find("Grade_Spr_Chat");
        int gradeValue = (int)WeaponInfo.weaponGrade;
        // Shifts the grade enum value so its base value maps to 1, for example 5001 gives 1 and
        // 5003 gives 3.
        gradeValue = (gradeValue - 5001) + 1;
        string gradeName = null;

        // Pads single digits, so 3 gives "Icon_star_03" and 10 gives "Icon_star_10".
        if (gradeValue < 10)
            gradeName = string.Format("Icon_star_0{0}", gradeValue);
        else
            gradeName = string.Format("Icon_star_{0}", gradeValue);

        UISprite tempSpr = gradeImage.GetComponent<UISprite>();
        tempSpr.SpriteChage(gradeName);
    }
    /// <summary>
    /// Exit and transform react to the press-down event only. The zoom buttons get a separate
    /// handler that sees both press and release.
    /// </summary>
    void BtnRegist()
    {
        string[] btnList = { "Chat_BT_ExitTo", "Chat_BT_Trans" };
        btnList.ToList().ForEach(obj =>
        {
            GameObject BT_Temp = GameObject.Find(obj);
            if (BT_Temp != null)
            {
                UIEventListener.Get(BT_Temp).onPress += RunBtnAction;
            }
        });

        BT_Trans = GameObject.Find("Chat_BT_Trans");             // 변형버튼

        BT_Scale_Inc = GameObject.Find("Chat_BT_Increase");
        BT_Scale_Del = GameObject.Find("Chat_BT_Decrease");
        // Each zoom handler receives isPress true on touch-down and false on release, which starts
        // and stops the repeating zoom.
        UIEventListener.Get(BT_Scale_Inc).onPress += RunBtnActionOnPress;
        UIEventListener.Get(BT_Scale_Del).onPress += RunBtnActionOnPress;

        // The Android back button only calls DestoryAllObject, so onClose is not invoked on that
        // path, unlike exitTo.
        AppExitForAndroid.SetOnBackPopBtn(DestoryAllObject);
    }
    void RunBtnActionOnPress(GameObject obj, bool isPress)
    {
        switch (obj.name)
        {
            case "Chat_BT_Decrease":
                DecreaseWepSize(isPress);
                break;
            case "Chat_BT_Increase":
                IncreaseWepSize(isPress);
                break;
        }
    }
    void RunBtnAction(GameObject obj, bool isPress)
    {
        // Release events are ignored, so the action fires once per press.
        if (!isPress)
            return;

        switch (obj.name)
        {
            case "Chat_BT_ExitTo":
                exitTo();
                break;
            case "Chat_BT_Trans":
                wepTrans();
                break;
        }
    }
    void Update()
    {
        // While a zoom button is held, one step runs each time ScaleTick seconds have passed since
        // the last step.
        if (ScaleProc == 1)
        {
            if (Time.time >= StartTime + ScaleTick)
            {
                StartTime = Time.time;
                ProcDecreaseWepSize();
            }
        }
        else if (ScaleProc == 2)
        {
            if (Time.time >= StartTime + ScaleTick)
            {
                StartTime = Time.time;
                ProcIncreaseWepSize();
            }
        }
    }
    /// <summary>
    /// Zooms out by one step. It re-enables the zoom-in button and clamps at MinWepScaleSize. For
    /// example, from 0.8 with a step of 0.2, the size goes 1.0, 1.2 and so on. Once it reaches 2,
    /// it is clamped to 2 and the decrease button is disabled.
    /// </summary>
    void ProcDecreaseWepSize()
    {
        curSizeVaule += SizeVaule;
        wepViewSizeCam.orthographicSize = curSizeVaule;

        if (!BT_Scale_Inc.GetComponent<UIButton>().isEnabled)
            BT_Scale_Inc.GetComponent<UIButton>().isEnabled = true;

        // The camera size is written again after clamping so an overshoot is never left on the
        // camera.
        if (curSizeVaule >= MinWepScaleSize)
        {
            curSizeVaule = MinWepScaleSize;
            wepViewSizeCam.orthographicSize = curSizeVaule;
            BT_Scale_Del.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            if (!BT_Scale_Del.GetComponent<UIButton>().isEnabled)
                BT_Scale_Del.GetComponent<UIButton>().isEnabled = true;
        }
    }
    /// <summary>
    /// Does the first step immediately so a short tap still zooms once. Releasing stops the repeat
    /// in Update.
    /// </summary>
    void DecreaseWepSize(bool isStart)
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
    /// <summary>
    /// Zooms in by one step. It re-enables the zoom-out button and clamps at MaxWepScaleSize. From
    /// 0.8 the size goes 0.6, 0.4 and 0.2, and then at or below 0.1 it is held at 0.1 and the
    /// increase button is disabled.
    /// </summary>
    void ProcIncreaseWepSize()
    {
        curSizeVaule -= SizeVaule;
        wepViewSizeCam.orthographicSize = curSizeVaule;

        if (!BT_Scale_Del.GetComponent<UIButton>().isEnabled)
            BT_Scale_Del.GetComponent<UIButton>().isEnabled = true;

        if (curSizeVaule <= MaxWepScaleSize)
        {
            curSizeVaule = MaxWepScaleSize;
            wepViewSizeCam.orthographicSize = curSizeVaule;
            BT_Scale_Inc.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            if (!BT_Scale_Inc.GetComponent<UIButton>().isEnabled)
                BT_Scale_Inc.GetComponent<UIButton>().isEnabled = true;
        }
    }
    /// <summary>
    /// Mirror of DecreaseWepSize using state 2.
    /// </summary>
    void IncreaseWepSize(bool isStart)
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
    /// Returns a newly shown weapon to the base zoom with both zoom buttons enabled and stops any
    /// repeating zoom.
    /// </summary>
    void InitWepScale()
    {
        ScaleProc = 0;
        curSizeVaule = BaseWepScaleSize;
        wepViewSizeCam.orthographicSize = curSizeVaule;
        BT_Scale_Inc.GetComponent<UIButton>().isEnabled = true;
        BT_Scale_Del.GetComponent<UIButton>().isEnabled = true;
    }
    /// <summary>
    /// Replaces the displayed model. It destroys the previous main and sub models, then loads new
    /// ones under Chat_CenterAnchor through the asset bundle loader.
    /// </summary>
    public void MakeViewWeapon(Weapon WeaponInfo)
    {
        string Param_Layer = "Chat_3D_WepView";
		
        DestroyObject(ViewWeapon);          // 무기 삭제
        DestroyObject(ViewWeapon2);         // 보조 무기 삭제
        CenterAnchor = GameObject.Find("Chat_CenterAnchor");

        bool specialWepSet = WeaponInfo.TempisLegendry;
        // The callbacks store the loaded objects. The code below reads ViewWeapon right away, so
        // it relies on the callback having run before the call returns.
        LoadAB.Instance.Set3DWepFor2DViewAB(WeaponInfo, 110, true, ViewWeapon, CenterAnchor
                                                                    , (obj) => { ViewWeapon = obj; });
        LoadAB.Instance.Set3DWepFor2DViewSubAB(WeaponInfo, 110, true, ViewWeapon2, CenterAnchor
                                                                    , (obj) => { ViewWeapon2 = obj; });

        // A layer is set per GameObject and is not inherited, so the root and every descendant are
        // assigned to the viewer layer.
        ViewWeapon.layer = LayerMask.NameToLayer(Param_Layer);
        Transform[] children = ViewWeapon.GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
            (child.gameObject).layer = LayerMask.NameToLayer(Param_Layer);

        // The sub model is optional, and its layer is only set when one was loaded.
        if (ViewWeapon2 != null)
        {
            ViewWeapon2.layer = LayerMask.NameToLayer(Param_Layer);
            children = ViewWeapon2.GetComponentsInChildren<Transform>();
            foreach (Transform child in children)
                (child.gameObject).layer = LayerMask.NameToLayer(Param_Layer);
        }

        InitWepScale();
        playAniState = 0;
        isPlayingAniFinsh = false;

        Animation animation = ViewWeapon.GetComponentInChildren<Animation>();
        AnimationClip clip = null;
        // The transform button starts dimmed and is shown fully opaque only if the model's
        // Animation has a "trans" clip.
        SetBtnAlpha(BT_Trans, "TransSprite", 0.3f);

        if (animation != null)
        {
            clip = animation.GetClip("trans");
            if (clip != null)
            {
                SetBtnAlpha(BT_Trans, "TransSprite", 1f);
            }
        }
    }
    void SetBtnAlpha(GameObject targetBtn, string SprName, float alpha)
    {
        UISprite btnSpr = targetBtn.transform.Search(SprName).GetComponent<UISprite>();
        btnSpr.alpha = alpha;
    }
    /// <summary>
    /// Does nothing for a null weapon. The order matters: the popup must exist before the label and
    /// camera lookups, and BtnRegist must run before MakeViewWeapon resets the zoom buttons it
    /// found.
    /// </summary>
    public void wepViewer(Weapon wepInfo, OnClose _onClose)
    {
        if (wepInfo == null) return;

        playAniState = 0;
        isPlayingAniFinsh = false;
        isShow = true;

        ViewerPopWindow = Instantiate(Resources.Load("Prefabs/temp/Wep_View_Cam_Chat")) as GameObject;
        wepViewSizeCam = GameObject.Find("Chat_WepViewerCam").GetComponent<Camera>();

        if (ViewerPopWindow)
        {
            // The local scale is saved before reparenting and restored afterwards, so the prefab
            // keeps its own scale under the anchor.
            Vector3 tempValue = ViewerPopWindow.transform.localScale;
            ViewerPopWindow.transform.parent = ViewerAnchor.transform;
            ViewerPopWindow.transform.position = Vector3.zero;
            ViewerPopWindow.transform.localPosition = Vector3.zero;
            ViewerPopWindow.transform.localScale = tempValue;
        }

        ViewerBlocker = Instantiate(Resources.Load("Prefabs/temp/Viewer_Chat")) as GameObject;
        if (ViewerBlocker)
        {
            Vector3 tempValue = ViewerBlocker.transform.localScale;
            ViewerBlocker.transform.parent = ViewerBlockerAnchor.transform;
            ViewerBlocker.transform.localPosition = Vector3.zero;
            ViewerBlocker.transform.position = Vector3.zero;
            ViewerBlocker.transform.localScale = tempValue;

            // 가리개 어둠이가 튀어나와서 가림
            ViewerBlocker.transform.localPosition = new Vector3(630f, 0f, 0f);
        }

        ViewerBlocker.PrefabsLabelLangTrans();              // 언어바꾸기

        BtnRegist();
        SetUI_Info(wepInfo);
        MakeViewWeapon(wepInfo);

        // Stored last and called only from exitTo.
        onClose = _onClose;
    }
    /// <summary>
    /// Toggles the model between idle and transformed using the "trans" clip. It returns early
    /// while a previous toggle is still locked or when there is no Animation or trans clip.
    /// </summary>
    void wepTrans()
    {
        if (isPlayingAniFinsh) return;

        string aniNameIndl = "idle";
        string aniNameTrans = "trans";

        Animation animation = ViewWeapon.GetComponentInChildren<Animation>();
        AnimationClip transclip = null;
        AnimationClip idleclip = null;

        if (animation == null) return;
        idleclip = animation.GetClip(aniNameIndl);
        transclip = animation.GetClip(aniNameTrans);
        if (transclip == null) return;

        AudioController.PlayEx(SoundNameExtern.trans_short);
        
        // If idle is playing, trans plays forward at once. The lock is released after the idle
        // clip's length.
        if (animation.animation.IsPlaying(aniNameIndl))
        {
            isPlayingAniFinsh = true;
            animation.animation[aniNameTrans].speed = 1.0f;
            animation.animation.PlayQueued(aniNameTrans, QueueMode.PlayNow);
            Invoke("InitWepTrans", animation.animation[aniNameIndl].length * Mathf.Abs(animation.animation[aniNameIndl].speed));
        }
        else if (idleclip)
        {
            // If idle exists but is not playing, trans runs backwards from its end at speed -1.
            // After its length, idle restarts and the lock is released.
            animation.animation[aniNameTrans].speed = -1.0f;
            animation.animation[aniNameTrans].time = animation.animation[aniNameTrans].length;
            animation.animation.Play(aniNameTrans);
            isPlayingAniFinsh = true;

            if (animation.animation.IsPlaying(aniNameTrans))
                Invoke("idle", animation.animation[aniNameTrans].length * Mathf.Abs(animation.animation[aniNameTrans].speed));
        }
        else
        {
            // Without an idle clip, playAniState alternates trans between forward and reverse on
            // each press. The lock is released after one clip length, since the speed is ±1.
            if (playAniState == 0) // 재생해야함
            {
                animation.animation[aniNameTrans].speed = 1.0f;
                animation.animation.PlayQueued(aniNameTrans, QueueMode.PlayNow);
                playAniState = 1;
                isPlayingAniFinsh = true;
                Invoke("InitWepTrans", animation.animation[aniNameTrans].length * Mathf.Abs(animation.animation[aniNameTrans].speed));
            }
            else
            {
                animation.animation[aniNameTrans].speed = -1.0f;
                animation.animation[aniNameTrans].time = animation.animation[aniNameTrans].length;
                animation.animation.Play(aniNameTrans);
                playAniState = 0;
                isPlayingAniFinsh = true;
                Invoke("InitWepTrans", animation.animation[aniNameTrans].length * Mathf.Abs(animation.animation[aniNameTrans].speed));
            }
        }
    }
    /// <summary>
    /// Called through Invoke to release the wepTrans lock.
    /// </summary>
    void InitWepTrans()
    {
        isPlayingAniFinsh = false;
    }
    /// <summary>
    /// Called through Invoke after the reversed trans. It restarts idle if the clip exists and
    /// releases the lock in every case.
    /// </summary>
    void idle()
    {
        string aniNameIndl = "idle";
        Animation animation = ViewWeapon.GetComponentInChildren<Animation>();
        if (animation != null)
        {
            AnimationClip idleclip = animation.GetClip(aniNameIndl);
            if (idleclip != null)
                animation.animation.Play(aniNameIndl);
        }
        isPlayingAniFinsh = false;
    }
    /// <summary>
    /// Tears down the viewer first and then notifies the caller.
    /// </summary>
    void exitTo()
    {
        DestoryAllObject();

        if (onClose != null)
            onClose();
    }
    /// <summary>
    /// Clears the back-button hook and destroys the main model, the blocker and the popup.
    /// </summary>
    public void DestoryAllObject()
    {
        AppExitForAndroid.ClearOnBackPopBtn();
        DestroyObject(ViewWeapon);                      // 무기 삭제
        DestroyObject(ViewerBlocker);                   // 가리개 삭제
        DestroyObject(ViewerPopWindow);                 // 팝업 창 제거
        this.isShow = false;
    }
}
