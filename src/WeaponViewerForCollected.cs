/*
 * Shows a 3D weapon in a popup for a collection screen, with zoom and a transform animation.
 * Another class calls wepViewer, which builds the window and blocker prefabs under their anchors,
 * finds the viewer camera, wires the buttons, builds the weapon models and stores the close
 * callback. Holding a zoom button sets ScaleProc, and Update then repeats a size step every
 * ScaleTick seconds until release. The transform button plays the "trans" clip forward or
 * reversed, and isPlayingAniFinsh blocks further presses until a delayed Invoke clears it. Closing
 * destroys the created objects, and closing through the exit button also calls the stored
 * callback. wepViewer must run before zooming or transforming, because it sets the camera and
 * button fields those steps use.
 */
using UnityEngine;
using System.Linq;

/**
 * @대충 인게임 3D 캐릭터뷰
 *
 */
 #pragma warning disable 219

public class WeaponViewerForCollected : MonoBehaviour
{	
    public GameObject ViewerAnchor;			// 뷰어 윈도우 앵커	
    public GameObject ViewerBlockerAnchor;	// 블러커 앵커
    public delegate void OnClose();
    private event OnClose onClose;
    GameObject ViewerPopWindow;
    GameObject ViewerBlocker;
    public bool isShow;
    public bool isbtnCheck;

	/// <summary>
	/// These limits apply to the camera's orthographic size, not to the model. A larger size shows
	/// a wider view and a smaller weapon, so MaxWepScaleSize is the smallest size and
	/// MinWepScaleSize the largest.
	/// </summary>
	public float MaxWepScaleSize = 0.1f;
    public float MinWepScaleSize = 2.0f;
    public float BaseWepScaleSize = 0.8f;
    /// <summary>
    /// SizeVaule is the size change per step, and ScaleTick is the delay in seconds between
    /// repeated steps while a button is held.
    /// </summary>
    public float SizeVaule = 0.2f;
    public float ScaleTick = 0.1f;

    GameObject BT_Trans;
    GameObject BT_Scale_Inc;
    GameObject BT_Scale_Del;

    float curSizeVaule;
    float StartTime;
    /// <summary>
    /// ScaleProc is 0 when idle, 1 while the size grows (Decrease held) and 2 while it shrinks
    /// (Increase held).
    /// </summary>
    int ScaleProc;

    GameObject CenterAnchor;
    GameObject ViewWeapon;
    GameObject ViewWeapon2;
    
    
    Camera wepViewSizeCam;
    int playAniState = 0;              // 0 : 리버스로 재생, 1 : 원 위치로 재생
    bool isPlayingAniFinsh = false;    // 애니메이션 재생완료 여부
    
    void Start()
    {
        curSizeVaule = BaseWepScaleSize;
    }
	
	void BtnRegist()
    {
        string[] btNames = new string[] { 
            "Collect_BT_ExitTo",
            "Collect_BT_Trans",
        };
        btNames.ToList().ForEach((obj) => 
            {
				GameObject go = GameObject.Find(obj);
				if(go != null)
				{
				    // Exit and transform react only on press-down, through RunBtnAction.
				    UIEventListener.Get(go).onPress += RunBtnAction;
				}
            }
        );
        BT_Trans = GameObject.Find("Collect_BT_Trans");
        BT_Scale_Inc = GameObject.Find("Collect_BT_Increase");
        BT_Scale_Del = GameObject.Find("Collect_BT_Decrease");
        // The zoom buttons receive both press and release, so that release can stop the repeat.
        UIEventListener.Get(BT_Scale_Inc).onPress += RunBtnActionOnPress;
        UIEventListener.Get(BT_Scale_Del).onPress += RunBtnActionOnPress;
        // The Android back button only destroys the objects, and unlike exitTo it does not call
        // onClose.
        AppExitForAndroid.SetOnBackPopBtn(DestoryAllObject);
    }
	
	void RunBtnActionOnPress(GameObject obj, bool isPress)
    {
        switch (obj.name)
        {
            case "Collect_BT_Decrease":
                DecreaseWepSize(isPress);
                break;
            case "Collect_BT_Increase":
                IncreaseWepSize(isPress);
                break;
        }
    }
	
	void RunBtnAction(GameObject obj, bool isPress)
    {
        if (!isPress)
        {
            return;
        }
        switch (obj.name)
        {
            
            case "Collect_BT_ExitTo":
				exitTo();
                break;
            case "Collect_BT_Trans":
				wepTrans();
                break;
        }
    }
    
    void Update()
    {
        if (ScaleProc == 1) 	// 축소는 Increase, 확대는 Decrease
        {
            // The first step happens at press time, and later steps need at least ScaleTick
            // seconds since the last one. They are checked once per frame, so with a tick of 0.1 a
            // hold of 0.35 s gives about four steps.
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
    
    void SetUI_Info(Weapon WeaponInfo)
    {
        GameObject.Find("Collect_Atk_Value").GetComponent<UILabel>().text = WeaponInfo.MaxAttack.ToString();
        GameObject.Find("Collect_Hp_Value").GetComponent<UILabel>().text = WeaponInfo.MaxHp.ToString();
        GameObject.Find("Collect_Cost_Weapon").GetComponent<UILabel>().text = WeaponInfo.SpendCost.ToString();
        GameObject.Find("Collect_Wep_Explain").GetComponent<UILabel>().text = WeaponInfo.Explain;
        
        GameObject.Find("Collect_Wep_Name").GetComponent<UILabel>().text = WeaponInfo.name;
        
        GameObject.Find("Collect_Max_Level").GetComponent<UILabel>().text = WeaponInfo.MaxLevel.ToString();
        
        GameObject Grade = GameObject.Find("Grade_Spr_Collect");
        int new_value  = (int)WeaponInfo.weaponGrade;
        // The grade's numeric value minus 5000 picks the star sprite. 5001 gives 1, which becomes
        // "Icon_star_01", and 5010 gives "Icon_star_10".
        new_value = new_value-5001+1;
        string str_grade = null;
        if (new_value < 10)
        {
            str_grade = string.Format("Icon_star_0{0}", new_value.ToString());
        }
        else
        {
            str_grade = string.Format("Icon_star_{0}", new_value.ToString());
        }
        
        UISprite sprObj = Grade.GetComponent<UISprite>();
        sprObj.SpriteChage(str_grade);
    }
    // 마우스 다운시 호출
    void ProcDecreaseWepSize()
    {
        // Decrease adds to the orthographic size, which makes the weapon look smaller.
        curSizeVaule += SizeVaule;
        wepViewSizeCam.orthographicSize = curSizeVaule;

        // Any step away from the smallest size turns the Increase button back on.
        if (BT_Scale_Inc.GetComponent<UIButton>().isEnabled == false)
        {
            BT_Scale_Inc.GetComponent<UIButton>().isEnabled = true;
        }

        // Once the size reaches or passes MinWepScaleSize (2.0 by default), it is clamped there
        // and Decrease is disabled. For example, 1.9 + 0.2 is clamped to 2.0.
        if (curSizeVaule >= MinWepScaleSize)
        {
            curSizeVaule = MinWepScaleSize;
            wepViewSizeCam.orthographicSize = curSizeVaule;

            // 기본 크기로 지정된 벨류 이상에서는 버튼 막음
            BT_Scale_Del.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            if (BT_Scale_Del.GetComponent<UIButton>().isEnabled == false)
            {
                BT_Scale_Del.GetComponent<UIButton>().isEnabled = true;
            }
        }
    }
    void DecreaseWepSize(bool isStart)
    {
        // Pressing starts the repeat and applies one step at once, and releasing stops it.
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
    void ProcIncreaseWepSize()
    {
        // Increase subtracts from the orthographic size, which makes the weapon look larger. The
        // size is clamped at MaxWepScaleSize (0.1 by default), and then Increase is disabled.
        curSizeVaule -= SizeVaule;
        wepViewSizeCam.orthographicSize = curSizeVaule;

        if (BT_Scale_Del.GetComponent<UIButton>().isEnabled == false)
        {
            BT_Scale_Del.GetComponent<UIButton>().isEnabled = true;
        }

        if (curSizeVaule <= MaxWepScaleSize)
        {
            curSizeVaule = MaxWepScaleSize;
            wepViewSizeCam.orthographicSize = curSizeVaule;

            // 기본 크기로 지정된 벨류 이상에서는 버튼 막음
            BT_Scale_Inc.GetComponent<UIButton>().isEnabled = false;
        }
        else
        {
            if (BT_Scale_Inc.GetComponent<UIButton>().isEnabled == false)
            {
                BT_Scale_Inc.GetComponent<UIButton>().isEnabled = true;
            }
        }
    }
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
    /// Each new weapon starts at the base size with both zoom buttons enabled and any held zoom
    /// cancelled.
    /// </summary>
    void InitWepScale()
    {
        ScaleProc = 0;
        curSizeVaule = BaseWepScaleSize;
        wepViewSizeCam.orthographicSize = curSizeVaule;

        BT_Scale_Inc.GetComponent<UIButton>().isEnabled = true;
        BT_Scale_Del.GetComponent<UIButton>().isEnabled = true;
    }
	
	public void MakeViewWeapon(Weapon WeaponInfo, bool isCollected)
    {
        // Removes the models of the previous weapon before loading the next one.
        Destroy(ViewWeapon);
        Destroy(ViewWeapon2);
        
        CenterAnchor = GameObject.Find("CenterAnchor");
        
        bool isLegend = WeaponInfo.TempisLegendry;
        
        // The loader hands back the new models through callbacks. The lines below use ViewWeapon
        // at once, so they rely on the callback having assigned it by the time the call returns.
        LoadAB.Instance.Set3DWepFor2DViewAB(WeaponInfo, 1, isLegend, ViewWeapon, CenterAnchor, (obj) =>
        {
            ViewWeapon = obj;
        });
        LoadAB.Instance.Set3DWepFor2DViewSubAB(WeaponInfo, 1, isLegend, ViewWeapon2, CenterAnchor, (obj) =>
        {
            ViewWeapon2 = obj;
        });
        // The whole hierarchy of each model goes onto the "Collect_3D_WepView" layer. ViewWeapon2
        // is optional and handled only when present.
        ViewWeapon.layer = LayerMask.NameToLayer("Collect_3D_WepView");
        Transform[] childList = ViewWeapon.GetComponentsInChildren<Transform>();
        foreach (Transform child in childList)
        {
            child.gameObject.layer = LayerMask.NameToLayer("Collect_3D_WepView");
        }

        if(ViewWeapon2 != null)
        {
            ViewWeapon2.layer = LayerMask.NameToLayer("Collect_3D_WepView");
            childList = ViewWeapon2.GetComponentsInChildren<Transform>();
            foreach (Transform child in childList)
            {
                child.gameObject.layer = LayerMask.NameToLayer("Collect_3D_WepView");
            }
        }

        if (!isCollected)
        {
            // 미등록시 검은색으로 칠하기
            var childSList = ViewWeapon.GetComponentsInChildren<SkinnedMeshRenderer>().ToList();
            childSList.ForEach((obj_skin) => {
                // Reading .material gives each renderer its own material copy, so blacking out
                // this model does not change the shared asset.
                obj_skin.material.color = new Color(0f, 0f, 0f, 1f);
            });
            var childMList = ViewWeapon.GetComponentsInChildren<MeshRenderer>().ToList();
            childMList.ForEach((obj_skin) => {
                obj_skin.material.color = new Color(0f, 0f, 0f, 1f);
            });

            if(ViewWeapon2 != null)
            {
                childSList = ViewWeapon2.GetComponentsInChildren<SkinnedMeshRenderer>().ToList();
                childSList.ForEach((obj_skin) => {
                    obj_skin.material.color = new Color(0f, 0f, 0f, 1f);
                });
                childMList = ViewWeapon2.GetComponentsInChildren<MeshRenderer>().ToList();
                childMList.ForEach((obj_skin) => {
                    obj_skin.material.color = new Color(0f, 0f, 0f, 1f);
                });
            }
        }

        InitWepScale();
        // default to 0
        playAniState = 0;
        isPlayingAniFinsh = false;

        // 무기 변신
        Animation anim = ViewWeapon.GetComponentInChildren<Animation>();
        AnimationClip clip = null;
        // The transform button is dimmed to 0.3 alpha, and restored to full only when the model
        // has an Animation with a "trans" clip.
        SetBtnAlpha(BT_Trans, "TransSprite", 0.3f);
        if (anim != null)
        {
            clip = anim.GetClip("trans");
            if (clip != null)
            {
                SetBtnAlpha(BT_Trans, "TransSprite", 1.0f);
            }
        }

        SetUI_Info(WeaponInfo);
    }
    
    void SetBtnAlpha(GameObject targetBtn, string SprName, float alpha)
    {
        UISprite sprObj = targetBtn.transform.Search(SprName).GetComponent<UISprite>();
        sprObj.alpha = alpha;
    }
	
	/** 윈도우 로드시 (호출 - 다른 클래스)
     */
    public void wepViewer(Weapon wepInfo, bool isCollected, OnClose _onClose )
    {
        // A null weapon opens nothing and leaves the viewer state unchanged.
        if (wepInfo == null)
        {
            return;
        }
        playAniState = 0;
        isPlayingAniFinsh = false;

        isShow = true;

        // 윈도우 팝업
        ViewerPopWindow = Instantiate(Resources.Load("Prefabs/temp/Wep_View_Cam_Collected")) as GameObject;
	    wepViewSizeCam = GameObject.Find("WepViewerCam").GetComponent<Camera>();
        if (ViewerPopWindow)
        {
            // Reparenting keeps world scale and so changes localScale. Restoring tempSize keeps
            // the prefab's own local scale under the anchor.
            Vector3 tempSize = ViewerPopWindow.transform.localScale;
            ViewerPopWindow.transform.parent = ViewerAnchor.transform;
            ViewerPopWindow.transform.position = Vector3.zero;
            ViewerPopWindow.transform.localPosition = Vector3.zero;
            ViewerPopWindow.transform.localScale = tempSize;
        }

        // 블러커 팝업
        ViewerBlocker = Instantiate(Resources.Load("Prefabs/temp/ViewerBlocker_Collected")) as GameObject;
        if (ViewerBlocker)
        {
            Vector3 tempSize = ViewerBlocker.transform.localScale;
            ViewerBlocker.transform.parent = ViewerBlockerAnchor.transform;
            ViewerBlocker.transform.localPosition = Vector3.zero;
            ViewerBlocker.transform.position = Vector3.zero;
            ViewerBlocker.transform.localScale = tempSize;
            // This final offset replaces the zero positions set just above.
            ViewerBlocker.transform.localPosition = new Vector3(630.0f, 0.0f, 0.0f);
        }

        ViewerBlocker.PrefabsLabelLangTrans();

        // 무기 생성
        BtnRegist();
        MakeViewWeapon(wepInfo, isCollected);

        // The callback is called later by exitTo.
        onClose = _onClose;
    }

    /** 1.2. B. 무기 변신 */
    void wepTrans()
    {
        // Presses are ignored while a transform animation is still running.
        if (isPlayingAniFinsh == true)
        {
            return;
        }
        string idle = "idle";
        string trans = "trans";

        Animation anim = ViewWeapon.GetComponentInChildren<Animation>();

        AnimationClip clip0 = null;
        AnimationClip clip = null;

        if (anim == null) // 애니메이션 없으면 리턴
        {
            return;
        }

        clip0 = anim.GetClip(idle);
        clip = anim.GetClip(trans);


        if (clip == null) 	// 변신클립 없으면 리턴
        {
            return;
        }

        AudioController.PlayEx(SoundNameExtern.trans_short);

        // When idling, "trans" plays forward right away. The unlock is scheduled after the length
        // of the idle clip, not the trans clip.
        if (anim.animation.IsPlaying(idle) == true)
        {
            isPlayingAniFinsh = true;
            anim.animation[trans].speed = 1;
            anim.animation.PlayQueued(trans, QueueMode.PlayNow);
            // Mathf.Abs keeps the delay positive, since the playback speed may be negative.
            Invoke("InitWepTrans", (anim.animation[idle].length * Mathf.Abs(anim.animation[idle].speed)));
        }
        else
        {
            // If the model has an idle clip and is not idling, it is taken to be transformed.
            // "trans" is then played backwards from its end, and afterwards idle() resumes the
            // idle loop and clears the lock.
            if (clip0) 	//리버스 가능 여부
            {
                anim.animation[trans].speed = -1;
                // With speed -1, starting at the clip's end makes it run back to the start.
                anim.animation[trans].time = anim.animation[trans].length;
                anim.animation.Play(trans);
                isPlayingAniFinsh = true;
                if (anim.animation.IsPlaying(trans) == true)
                {
                    Invoke("idle", (anim.animation[trans].length * Mathf.Abs(anim.animation[trans].speed)));
                }
            }
            else
            {
                // Without an idle clip, playAniState alternates between forward and reverse plays.
                // Each play is followed by an unlock after the trans clip's length.
                if (playAniState == 0)
                {
                    anim.animation[trans].speed = 1;
                    anim.animation.PlayQueued(trans, QueueMode.PlayNow);
                    playAniState = 1;
                    isPlayingAniFinsh = true;
                    Invoke("InitWepTrans", (anim.animation[trans].length * Mathf.Abs(anim.animation[trans].speed)));
                }
                else
                {
                    anim.animation[trans].speed = -1;
                    anim.animation[trans].time = anim.animation[trans].length;
                    anim.animation.Play(trans);
                    playAniState = 0;
                    isPlayingAniFinsh = true;
                    Invoke("InitWepTrans", (anim.animation[trans].length * Mathf.Abs(anim.animation[trans].speed)));
                }
            }
        }
    }

    void InitWepTrans()
    {
        isPlayingAniFinsh = false;
    }

    /// <summary>
    /// Called by name through Invoke. It plays the idle clip when the model has one, and always
    /// clears the lock.
    /// </summary>
    void idle()
    {
        string idle = "idle";

        Animation anim = ViewWeapon.GetComponentInChildren<Animation>();
        if (anim != null)
        {
            AnimationClip clip = anim.GetClip(idle);
            if (clip)
            {
                anim.animation.Play(idle);
            }
        }

        isPlayingAniFinsh = false;
    }

    /// <summary>
    /// 종료 시킴
    /// </summary>
    void exitTo()
    {
        // Objects are destroyed first, then the caller is told through onClose, if one was given.
        DestoryAllObject();
        if (onClose != null)
        {
            onClose.Invoke();
        }
    }

    /**
     * @파괴
     */
    public void DestoryAllObject()
    {
        // Removes the Android back hook so later back presses no longer reach this viewer. The
        // window and blocker instances are destroyed, and isShow goes false.
        AppExitForAndroid.ClearOnBackPopBtn();
        Destroy(ViewWeapon);
        Destroy(ViewerBlocker);
        Destroy(ViewerPopWindow);
        isShow = false;
    }
}
