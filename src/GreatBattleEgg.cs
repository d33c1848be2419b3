/*
 * Drives one egg marker on the great battle map. SetEgg must run first: it binds the marker to an
 * entry of DataManager.GreatBattleMonList, whose index serves as dataIndex for every later lookup,
 * and hides all parts. ChangeEggState lays the marker out for the phase given by
 * gbBaseData.isAttackProcess. UpdateEgg refreshes HP, rank, comment and state icons, and SelectEgg
 * fills the first-place panel. Setting IsCommentShow arms showDelay, and Update then fades a
 * shared alpha in, holds it and fades it out again, applying it to the comment bubble while
 * attacking and to the cursor panel otherwise.
 */
using System;
using UnityEngine;

public class GreatBattleEgg : MonoBehaviour
{
    [SerializeField] private UILabel commentLabel;
    [SerializeField] private GameObject commentObj;
    [SerializeField] private UISprite commentSprite;
    /// <summary>
    /// Handed in by SetEgg instead of serialized, and toggled by SetEgg and SetProtectInfo.
    /// </summary>
    private GameObject failObj;

    [SerializeField] private GameObject eggBattleObj;
    [SerializeField] private GameObject angelObj;
    [SerializeField] private UISlider hpSlider;
    [SerializeField] private UILabel hpLabel;

    [SerializeField] private UILabel eggNameLabel;

    [SerializeField] private GameObject loseObj;

    [SerializeField] private GameObject winObj;
    [SerializeField] private UIButton eggButon;
    [SerializeField] private GameObject firstObj;
    [SerializeField] private GameObject secondObj;
    [SerializeField] private GameObject thirdObj;

    [SerializeField] private UIPanel cursorPanel;
    [SerializeField] private GameObject firstImgObj;
    [SerializeField] private UILabel firstNameLabel;
    [SerializeField] private UILabel firstDmgLabel;
    /// <summary>
    /// SetComplexRate turns on the first nRate entries, so at least three are needed for enterrate
    /// 3.
    /// </summary>
    [SerializeField] private GameObject[] stateIcon;
    [SerializeField] private GameObject infoObj;

    [SerializeField] private UIDragCamera dragCamera;

    /// <summary>
    /// Position in DataManager.GreatBattleMonList, passed to pushDele. Data lookups use dataIndex,
    /// which is the entry's own index, and the two need not be equal.
    /// </summary>
    private int nIndex;
    private GreatBattleMonsterInfo monsterData;
    private EggPushFunc pushDele;
    private UISprite charSprite;
    private int curCharTypeIdx;

    [SerializeField] private UIPanel level1Panel;
    [SerializeField] private GameObject standyObj;
    [SerializeField] private GameObject nowObj;
    [SerializeField] private GameObject finalObj;

    [SerializeField] private GameObject angelAnchor;
    [SerializeField] private GameObject eggEff;

    /// <summary>
    /// Set by ShowComment when showDelay fires and cleared by HideComment when hideDelay fires.
    /// </summary>
    private bool bCommentShow = false;//말풍선 취소 키는 변수
    private TimeChecker showDelay = new TimeChecker(false);

    /// <summary>
    /// Stays true from scheduling until the fade-out reaches zero, and while it is true the
    /// IsCommentShow setter ignores new requests.
    /// </summary>
    private bool bExpectShow = false;//말풍선 취소 예약 변수

    /// <summary>
    /// Fade value kept in the range 0 to 1.
    /// </summary>
    private float fChatAniAlpha = 0f;
    private TimeChecker hideDelay = new TimeChecker(false);

    public bool IsCommentShow
    {
        get
        {
            // Reports the reservation, not whether the bubble is visible right now.
            return bExpectShow;
        }

        set
        {
            // 예약상태에서는 갱신 하지 않는다.
            if (bExpectShow)
                return;

            // A show is reserved only when nothing is showing, the previous fade has fully reached
            // zero and showDelay is idle. Otherwise the reservation is cleared. Integer
            // Random.Range excludes its upper bound, so the delay is 0 to 4.
            if (value == true)
            {
                if (QueryDataManager.gbBaseData.isAttackProcess)
                {
                    // The attack phase needs non-empty comment text for this egg. A missing entry
                    // returns early and leaves the flags unchanged.
                    GreatBattleEGGInfo eggInfo = QueryDataManager.gbBaseRefreshData.EGGInfoList.Find(obj => { return obj.eggIndex == dataIndex; });
                    if (eggInfo == null)
                        return;

                    if (!bCommentShow && fChatAniAlpha == 0 && showDelay.IsTimeEnd && 
                        null != eggInfo.firstClassMent && eggInfo.firstClassMent.Length != 0 && eggInfo.firstClassMent != string.Empty)
                    {
                        bExpectShow = true;
                        showDelay.SetTimeChecker(UnityEngine.Random.Range(0, 5), (BaseDelegate)ShowComment);
                    }
                    else
                        bExpectShow = false;
                }
                else
                {
                    GreatBattleWaitEggData eggData = QueryDataManager.gbWaitData.GetProtectInfo(dataIndex);
                    if (eggData == null)
                        return;

                    // The waiting phase needs a first-place name instead, because what fades in
                    // there is the cursor panel that shows that player.
                    if (eggData.firstClassName==null || eggData.firstClassName == string.Empty || eggData.firstClassName.Length == 0)
                    {
                        bExpectShow = false;
                        return;
                    }

                    if (!bCommentShow && fChatAniAlpha == 0f && showDelay.IsTimeEnd)
                    {
                        bExpectShow = true;
                        showDelay.SetTimeChecker(UnityEngine.Random.Range(0, 5), (BaseDelegate)ShowComment);
                    }
                    else
                        bExpectShow = false;
                }
            }
            else
                bExpectShow = value;
        }
    }

    /// <summary>
    /// Throws NullReferenceException until SetEgg has assigned monsterData.
    /// </summary>
    public int dataIndex { get { return monsterData.index; } }
    
    public void SetEgg(UIDraggableCamera camera, GameObject obj, int index, EggPushFunc dele)
    {
        dragCamera.draggableCamera = camera;
        failObj = obj;

        nIndex = index;

        if (nIndex == 6)
        {
            // 낮은 곳에 있는 말풍선만 이동시킨다.
            commentObj.transform.localPosition = new Vector3(-18f, commentObj.transform.localPosition.y, commentObj.transform.localPosition.z);
        }
        pushDele = dele;

        // Each call adds another handler, so calling SetEgg twice would make one press invoke
        // pushDele twice.
        UIEventListener.Get(eggButon.gameObject).onPress += BtnRunAction;

        monsterData = DataManager.GreatBattleMonList[nIndex];

        fChatAniAlpha = 0f;
        SetCommentAlpha(0f);
        SetCursorAlpha(0f);
        commentObj.SetActive(false);
        cursorPanel.gameObject.SetActive(false);

        hpSlider.gameObject.SetActive(false);
        eggBattleObj.SetActive(false);
        angelObj.SetActive(false);

        loseObj.SetActive(false);
        failObj.SetActive(false);
        winObj.SetActive(false);

        firstObj.SetActive(false);
        secondObj.SetActive(false);
        thirdObj.SetActive(false);

        nowObj.SetActive(false);
        finalObj.SetActive(false);

        eggEff.SetActive(false);

        // Zero hides every state icon.
        SetComplexRate(0);
        UISprite icon = LoadAB.Instance.LoadGBAngel("DL_GB_Angel001", angelAnchor).GetComponentInChildren<UISprite>();
    }

    private void BtnRunAction(GameObject go, bool isPress)
    {
        if (!isPress)
            return;

        // Passes the list position nIndex, not dataIndex, to the delegate.
        if (go.name.Equals("Egg_BT"))
            pushDele(nIndex, false);
    }

    public void SelectEgg(bool bSelect)
    {
        int firstClassType;
        // False only hides the panel, and its contents stay as they were for the next selection.
        cursorPanel.gameObject.SetActive(bSelect);
        if (!bSelect)
            return;

        string firstClassName;
        int uiDamage;
        // Expects an entry for dataIndex in gbBaseRefreshData when attacking or in gbWaitData when
        // waiting. A missing one throws NullReferenceException on the following line.
        if (QueryDataManager.gbBaseData.isAttackProcess)
        {
            GreatBattleEGGInfo data = QueryDataManager.gbBaseRefreshData.EGGInfoList.Find(obj => { return obj.eggIndex == dataIndex; });
            firstClassName = data.firstClassName;
            firstClassType = data.firstClassType;
            uiDamage = data.firstClassDmg;

            nowObj.SetActive(true);
            finalObj.SetActive(false);
        }
        else
        {
            GreatBattleWaitEggData waitInfo = QueryDataManager.gbWaitData.GetProtectInfo(dataIndex);
            firstClassName = waitInfo.firstClassName;
            firstClassType = waitInfo.firstClassType;
            uiDamage = waitInfo.firstClassDamage;

            nowObj.SetActive(false);
            finalObj.SetActive(true);
        }

        // DestroyImmediate leaves charSprite pointing at a destroyed object, which Unity's
        // overloaded != treats as null, so the next call loads a fresh icon.
        if (null == firstClassName || firstClassName == string.Empty || firstClassName.Length==0)
        {
            standyObj.SetActive(true);
            infoObj.SetActive(false);
            if (charSprite != null) DestroyImmediate(charSprite.gameObject);
            return;
        }

        standyObj.SetActive(false);
        infoObj.SetActive(true);
 
        // Comparing names keeps the repeated calls from UpdateEgg from reloading the face icon on
        // every refresh. The icon is rebuilt only when the character type has also changed, and a
        // type missing from charinfoBasicList leaves no icon.
        if (firstNameLabel.text != firstClassName)
        {
            if (charSprite != null)
            {
                if (curCharTypeIdx != firstClassType)
                {
                    DestroyImmediate(charSprite.gameObject);
                    var charData0 = DataManager.charinfoBasicList.Find(obj => { return obj.index == firstClassType; });
                    if (charData0 != null)
                        charSprite = LoadAB.Instance.LoadCharFaceIcon(charData0, firstImgObj).GetComponent<UISprite>();
                }
            }
            else
            {
                var charData0 = DataManager.charinfoBasicList.Find(obj => { return obj.index == firstClassType; });
                if (charData0 != null)
                    charSprite = LoadAB.Instance.LoadCharFaceIcon(charData0, firstImgObj).GetComponent<UISprite>();
            }

            curCharTypeIdx = firstClassType;
            firstNameLabel.text = firstClassName;
        }

        firstDmgLabel.text = uiDamage.ToString();
    }

    public void UpdateEgg()
    {
        GreatBattleEGGInfo data = QueryDataManager.gbBaseRefreshData.EGGInfoList.Find(obj => { return obj.eggIndex == dataIndex; });
        if (data == null)
            return;

        if (QueryDataManager.gbBaseData.isAttackProcess)
        {
            float maxValue = QueryDataManager.gbProcessData.GetMonsterHP(dataIndex);
            float baseVal = maxValue;
            // Builds a visibility floor: dividing at least once until the value is below 10, then
            // multiplying by 10, gives max HP divided by 10 to the power of its digit count minus
            // two. For max 54321 this goes 5432.1, 543.21, 54.321, 5.4321 and ends at 54.321,
            // about 0.1% of max. For max 120 it gives 12, which is 10%.
            do
            {
                baseVal = baseVal / (float)(10.0);
            }
            while (baseVal >= (float)(10.0));

            baseVal = baseVal * (float)(10.0);
            float remainVal = data.remainHP;

            // Positive HP below the floor is raised to it, so the bar never looks empty while HP
            // remains, and zero or negative HP is left unchanged. With a single-digit max the
            // floor equals max, so any positive HP shows as full.
            if (remainVal < baseVal && remainVal > 0)
                remainVal = baseVal;

            float fResult = remainVal / maxValue;
            hpSlider.sliderValue = fResult;

            fResult = fResult * 100f;

            if (fResult < 0f)
                fResult = 0;

            // Below 1% the raw float is printed, for example 0.5%.
            if (fResult < 1f)
                hpLabel.text = fResult + "%";
            else
            {
                string valStr;
                // One decimal is shown only when the string form of the fractional part does not
                // start with '0'. For 37.5 the fraction is 0.5, its string is "0.5", and the label
                // reads "37%".
                float fQrt = fResult - (int)fResult;
                valStr = fQrt.ToString();
                if (valStr[0] != '0')
                    hpLabel.text = string.Format("{0:F1}%", fResult);
                else
                    hpLabel.text = (int)fResult + "%";
            }
                
        }

        // Zero leaves the rank display untouched here.
        if (data.protectNum != 0)
        {
            SetProtectInfo(data.protectNum);
        }

        commentLabel.text = data.firstClassMent;

        // An empty comment hides a visible bubble at once and clears both flags instead of letting
        // it fade out.
        if (commentLabel.text == null || commentLabel.text.Length==0)
        {
            commentLabel.alpha = commentSprite.alpha = fChatAniAlpha = 0;
            bExpectShow = false;
            bCommentShow = false;
        }

        // Keeps an open first-place panel in step with the refreshed data.
        if (cursorPanel.gameObject.activeSelf)
            SelectEgg(true);

        // enterrate 1 to 3 lights that many state icons, and any other value lights none.
        if (data.enterrate == 3)
            SetComplexRate(3);
        else if (data.enterrate == 2)
            SetComplexRate(2);
        else if (data.enterrate == 1)
            SetComplexRate(1);
        else 
            SetComplexRate(0);
    }

    private void SetCursorAlpha(float fAlpha)
    {
        cursorPanel.alpha = firstNameLabel.alpha = firstDmgLabel.alpha = level1Panel.alpha = fAlpha;
    }

    private void SetCommentAlpha(float fAlpha)
    {
        // The label follows fAlpha fully, but the bubble sprite is capped at 0.7.
        commentLabel.alpha = commentSprite.alpha = fAlpha;

        if (commentSprite.alpha > 0.7f)
            commentSprite.alpha = 0.7f;
    }

    public void ChangeEggState()
    {
        eggNameLabel.text = monsterData.name;
        fChatAniAlpha = 0;

        if (QueryDataManager.gbBaseData.isAttackProcess)
        {
            failObj.SetActive(false);
            loseObj.SetActive(false);
            winObj.SetActive(false);
            firstObj.SetActive(false);
            secondObj.SetActive(false);
            thirdObj.SetActive(false);

            hpSlider.gameObject.SetActive(true);
            eggBattleObj.SetActive(true);
            angelObj.SetActive(true);
            eggEff.SetActive(false);

            bExpectShow = false;
            bCommentShow = false;

            // The comment object is activated at alpha 0 so that Update can fade it in. The cursor
            // panel is hidden but set to alpha 1, so SelectEgg later shows it fully opaque.
            commentObj.SetActive(true);
            cursorPanel.gameObject.SetActive(false);
            SetCommentAlpha(0f);
            SetCursorAlpha(1f);

            hpLabel.gameObject.SetActive(true);

            if (QueryDataManager.gbProcessData.joinMapIndex == dataIndex)
            {
                eggEff.SetActive(true);
            }
        }
        else
        {
            hpSlider.gameObject.SetActive(false);
            eggBattleObj.SetActive(false);
            angelObj.SetActive(false);
            eggEff.SetActive(false);

            bExpectShow = false;
            bCommentShow = false;

            // The waiting layout is the reverse: the cursor panel is active at alpha 0 for Update
            // to fade in, and the comment object is hidden.
            commentObj.SetActive(false);
            cursorPanel.gameObject.SetActive(true);

            nowObj.SetActive(false);
            finalObj.SetActive(true);

            SetCommentAlpha(1f);
            SetCursorAlpha(0f);

            hpLabel.gameObject.SetActive(false);

            // gbWaitData must hold an entry for this egg, because GetProtectInfo returns null
            // otherwise and this line then throws.
            SetProtectInfo(QueryDataManager.gbWaitData.GetProtectInfo(monsterData.index).nProtectState);
            if (QueryDataManager.gbWaitData.joinMapIndex == dataIndex)
            {
                eggEff.SetActive(true);
            }

            GreatBattleWaitEggData waitInfo = QueryDataManager.gbWaitData.GetProtectInfo(dataIndex);

            if (null == waitInfo.firstClassName || waitInfo.firstClassName.Length == 0)
            {
                standyObj.SetActive(true);
                infoObj.SetActive(false);
            }
            else
            {
                standyObj.SetActive(false);
                infoObj.SetActive(true);
                if (charSprite!=null)
                {
                    if (curCharTypeIdx != waitInfo.firstClassType)
                    {
                        DestroyImmediate(charSprite.gameObject);
                        var charData0 = DataManager.charinfoBasicList.Find(obj => { return obj.index == waitInfo.firstClassType; });
                        if (charData0 != null)
                            charSprite = LoadAB.Instance.LoadCharFaceIcon(charData0, firstImgObj).GetComponent<UISprite>();
                    }
                }
                else
                {
                    var charData0 = DataManager.charinfoBasicList.Find(obj => { return obj.index == waitInfo.firstClassType; });
                    if (charData0 != null)
                        charSprite = LoadAB.Instance.LoadCharFaceIcon(charData0, firstImgObj).GetComponent<UISprite>();
                }
            }

            // Unlike in SelectEgg, the labels are written even when the name is empty.
            curCharTypeIdx = waitInfo.firstClassType;
            firstNameLabel.text = waitInfo.firstClassName;
            firstDmgLabel.text = waitInfo.firstClassDamage.ToString();
        }
    }

    private void SetProtectInfo(int nProtectNum)
    {
        // Zero means a loss only in the waiting phase. In the attack phase the else branch runs
        // and shows the win object.
        if (!QueryDataManager.gbBaseData.isAttackProcess && nProtectNum == 0)
        {
            failObj.SetActive(true);
            loseObj.SetActive(true);
            winObj.SetActive(false);
            eggBattleObj.SetActive(true);
        }
        else
        {
            eggBattleObj.SetActive(false);

            failObj.SetActive(false);
            loseObj.SetActive(false);
            winObj.SetActive(true);

            // Values other than 1, 2 or 3 leave the three rank objects as they were.
            if (nProtectNum == 1)
            {
                firstObj.SetActive(true);
                secondObj.SetActive(false);
                thirdObj.SetActive(false);
            }
            else if (nProtectNum == 2)
            {
                firstObj.SetActive(false);
                secondObj.SetActive(true);
                thirdObj.SetActive(false);
            }
            else if (nProtectNum == 3)
            {
                firstObj.SetActive(false);
                secondObj.SetActive(false);
                thirdObj.SetActive(true);
            }
        }
    }

    void ShowComment()
    {
        bCommentShow = true;
    }

    void HideComment()
    {
        bCommentShow = false;
    }

    void Update()
    {
        showDelay.TimeUpdate();
        hideDelay.TimeUpdate();

        if (bCommentShow)
        {
            if (fChatAniAlpha != 1f)
            {
                // Alpha changes by 10 per second, so a full fade takes about 0.1 seconds. Clamping
                // to exactly 1 is what lets the != 1f check reach the hold branch.
                fChatAniAlpha += Time.deltaTime * 10;
                if (fChatAniAlpha > 1f)
                    fChatAniAlpha = 1f;

                if (QueryDataManager.gbBaseData.isAttackProcess)
                    SetCommentAlpha(fChatAniAlpha);
                else
                    SetCursorAlpha(fChatAniAlpha);

            }
            else
            {
                if (hideDelay.IsTimeEnd)
                {
                    // Schedules a single hide 3 to 5 later, with the upper bound excluded. The
                    // IsTimeEnd check keeps it from being rescheduled every frame.
                    hideDelay.SetTimeChecker(UnityEngine.Random.Range(3, 6), (BaseDelegate)HideComment);
                }
            }
        }
        else
        {
            if (fChatAniAlpha != 0)
            {
                fChatAniAlpha -= Time.deltaTime * 10;
                if (fChatAniAlpha < 0f)
                    fChatAniAlpha = 0f;

                if (fChatAniAlpha == 0)
                {
                    // The reservation is cleared only once the fade-out is complete, which is what
                    // lets IsCommentShow schedule the next show.
                    bExpectShow = false;
                }

                if (QueryDataManager.gbBaseData.isAttackProcess)
                    SetCommentAlpha(fChatAniAlpha);
                else
                    SetCursorAlpha(fChatAniAlpha);
            }
        }
    }

    private void SetComplexRate(int nRate)
    {
        // All icons are switched off first, and the loop then needs stateIcon to hold at least
        // nRate entries.
        foreach(GameObject obj in stateIcon)
        {
            obj.SetActive(false);
        } 

        for(int i = 0; i < nRate; i++)
            stateIcon[i].SetActive(true);
    }
}
