/*
 * Holds the client-side state of the great battle mode and shows a confirmation popup for a
 * charge. GreatBattleChargePop collects its buttons and tagged labels when SetChargePop is called
 * and fills in the counts. After that, each frame copies the minute and second strings of the
 * supplied TimeChecker into two labels. Pressing Yes plays a sound, invokes the stored delegate
 * and destroys the popup, while No only destroys it. The other classes are plain containers, and
 * those with keyed Add methods throw on a repeated key, so their Reset method has to run before
 * they are refilled.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using System.Linq;


public class GreatBattleChargePop : MonoBehaviour
{
    /// <summary>
    /// Buttons keyed by GameObject name. Dictionary.Add in RegistBtn throws on a second entry with
    /// the same name, so SetChargePop can run only once per popup instance.
    /// </summary>
    private Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    private BaseDelegate yesDele;
    /// <summary>
    /// Stays null until SetChargePop runs, and Update does nothing until then, so the countdown
    /// labels are left untouched before the popup is configured.
    /// </summary>
    private TimeChecker remainChecker;
    /// <summary>
    /// Tagged elements keyed by name. The first object found with a given name is kept and later
    /// ones with that name are skipped.
    /// </summary>
    private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// Buttons and elements have to be collected before any label lookup, which is why RegistBtn
    /// and GetUIElementList run first. Each label is written only if an element with that name was
    /// found.
    /// </summary>
    public void SetChargePop(TimeChecker timeChecker, int maxCnt, int remainCnt, BaseDelegate dele)
    {
        RegistBtn();
        GetUIElementList();
        remainChecker = timeChecker;
        yesDele = dele;

        if (UIElementDic.ContainsKey("remain_label_num"))
        {
            UIElementDic["remain_label_num"].GetComponent<UILabel>().text = remainCnt.ToString();
        }

        if (UIElementDic.ContainsKey("max_label_num"))
        {
            UIElementDic["max_label_num"].GetComponent<UILabel>().text = maxCnt.ToString();
        }

        if (UIElementDic.ContainsKey("charge_gb_charge_label_info"))
        {
            UIElementDic["charge_gb_charge_label_info"].GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_GB_CHARGE_INFO), 10);
        }
    }

    /// <summary>
    /// Same as the other overload, except that max_label_num is left untouched.
    /// </summary>
    public void SetChargePop(TimeChecker timeChecker, int remainCnt, BaseDelegate dele)
    {
        RegistBtn();
        GetUIElementList();
        remainChecker = timeChecker;
        yesDele = dele;

        if (UIElementDic.ContainsKey("remain_label_num"))
        {
            UIElementDic["remain_label_num"].GetComponent<UILabel>().text = remainCnt.ToString();
        }

        if (UIElementDic.ContainsKey("charge_gb_charge_label_info"))
        {
            UIElementDic["charge_gb_charge_label_info"].GetComponent<UILabel>().text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_GB_CHARGE_INFO), 10);
        }
    }

    void RegistBtn()
    {
        // GetComponentsInChildren includes this object's own Transform and, by default, only
        // active children, so an inactive button is never registered.
        Transform[] childs = base.gameObject.GetComponentsInChildren<Transform>();
        foreach (Transform child in childs)
        {
            if (!child.gameObject.CompareTag("bt_element"))
                continue;

            BtnObj.Add(child.name, child.gameObject);
            // The handler is called on both press and release, and BtnRunAction acts only on the
            // press.
            UIEventListener.Get(child.gameObject).onPress += BtnRunAction;
        }

        // ExitPop clears this registration before it destroys the popup.
        AppExitForAndroid.SetOnBackPopBtn(ExitPop);
    }

    void GetUIElementList()
    {
        // FindGameObjectsWithTag searches the whole scene for active objects, not just this
        // popup's children, so any active object tagged "element" can end up in the dictionary.
        var listdata = GameObject.FindGameObjectsWithTag("element");

        listdata.ToList().ForEach(obj =>
        {
            if (!UIElementDic.ContainsKey(obj.name))
            {
                UIElementDic.Add(obj.name, obj);
            }
        });
    }

    void BtnRunAction(GameObject go, bool isPress)
    {
        if (!isPress)
            return;

        // The action fires on press-down, and yesDele runs before the popup is destroyed.
        if (go.name.Equals("BT_Yes"))
        {
            AudioController.PlayEx(SoundNameExtern.weapon_making2);
            yesDele();
            ExitPop();
        }
        else if (go.name.Equals("BT_No"))
        {
            AudioController.PlayEx(SoundNameExtern.click_clear);
            ExitPop();
        }
    }

    void Update()
    {
        if (remainChecker == null)
            return;

        // Unlike the guarded lookups in SetChargePop, these two are unchecked, so charge_min and
        // charge_sec must have been collected or a KeyNotFoundException is thrown every frame. The
        // labels show the checker's strings as they were before TimeUpdate advances it this frame.
        UIElementDic["charge_min"].GetComponent<UILabel>().text = remainChecker.MinuteStr;
        UIElementDic["charge_sec"].GetComponent<UILabel>().text = remainChecker.SecondStr;
        remainChecker.TimeUpdate();
    }

    void ExitPop()
    {
        AppExitForAndroid.ClearOnBackPopBtn();
        DestroyObject(base.gameObject);
    }
}

public class GreatBattleBaseData
{
    public bool isAttackProcess;
    public string rewardURL;
}

public class GreatBattleWaitEggData
{
    public int nProtectState;
    public string firstClassName;
    public int firstClassType;
    public int firstClassDamage;
}

public class GreatBattleWaitData
{
    public int remainTime;
    /// <summary>
    /// Starts at -1. GreatBattleEgg.ChangeEggState turns on an egg's effect only when this value
    /// equals that egg's data index.
    /// </summary>
    public int joinMapIndex = -1;
    public GreatBattleRankUserInfo rankUserInfo = new GreatBattleRankUserInfo();
    /// <summary>
    /// Keyed by egg data index. AddEggProtectInfo throws on a repeated index, so call
    /// ResetEggProtectInfo before rebuilding.
    /// </summary>
    private Dictionary<int, GreatBattleWaitEggData> eggInfoDic = new Dictionary<int, GreatBattleWaitEggData>();

    public void ResetEggProtectInfo() { eggInfoDic.Clear(); }

    public void AddEggProtectInfo(int index, int protectnum, string firstClassName, int firstClassType, int firstClassDamage)
    {
        GreatBattleWaitEggData data = new GreatBattleWaitEggData();
        data.nProtectState = protectnum;
        data.firstClassName = firstClassName;
        data.firstClassType = firstClassType;
        data.firstClassDamage = firstClassDamage;

        eggInfoDic.Add(index, data);
    }

    /// <summary>
    /// Returns null instead of throwing when the index is unknown, so callers must handle null.
    /// </summary>
    public GreatBattleWaitEggData GetProtectInfo(int index)
    {
        if (!eggInfoDic.ContainsKey(index))
            return null;

        return eggInfoDic[index];
    }
}

public class GreatBattleAttackBaseData
{
    public int remainTicketCnt;
    public int remainTicketTime;
    public int chargeTicketTime;
    public int joinTicketCnt;
    public int remainChargeCnt;
    public int maxChargeCnt;
    public int haveHunterCoin;
}

public class GreatBattleRewardInfo
{
    public int maxTicketCnt;
    public int getTicketCnt;
}

public class GreatBattleProcessData
{
    public int remainTime;
    public int remainRankTime;
    public int refreshTime;
    public int joinMapIndex = -1;
    /// <summary>
    /// Maximum HP per egg data index. GreatBattleEgg.UpdateEgg divides the remaining HP by it for
    /// the HP bar.
    /// </summary>
    private Dictionary<int, int> monsterHPList = new Dictionary<int, int>();

    public void ResetMonsterHP() { monsterHPList.Clear(); }
    public void AddMonsterHP(int index, int hp) { monsterHPList.Add(index, hp); }
    /// <summary>
    /// Returns -1 instead of throwing when the index has no entry.
    /// </summary>
    public int GetMonsterHP(int index)
    {
        if (!monsterHPList.ContainsKey(index))
            return -1;

        return monsterHPList[index];
    }
}

public class GreatBattleEGGInfo
{
    public int eggIndex;
    public int remainHP;
    public int enterrate;
    public string firstClassMent;
    public int protectNum;
    public string firstClassName;
    public int firstClassType;
    public int firstClassDmg;
}

public class GreatBattleEventInfo
{
    public string eventText;
    public int eventTime;
    public int waitTime;
}

public class GreatBattleBaseRefreshData
{
    public int weather;
    public int weatherTime;
    public List<GreatBattleEventInfo> eventInfoList = new List<GreatBattleEventInfo>();
    /// <summary>
    /// A list, not a dictionary, so duplicates are allowed. GreatBattleEgg uses List.Find, which
    /// returns the first entry with a matching eggIndex.
    /// </summary>
    public List<GreatBattleEGGInfo> EGGInfoList = new List<GreatBattleEGGInfo>();

    public void ResetEggPointInfo() { EGGInfoList.Clear(); }
    public void AddEggPointInfo(int index, int remainHP, int etnerrate, string firstClassMent, int protectNum, string firstClassName, int firstClassType, int firstClassDmg)
    {
        GreatBattleEGGInfo data = new GreatBattleEGGInfo();
        data.eggIndex = index;
        data.remainHP = remainHP;
        data.enterrate = etnerrate;
        data.firstClassMent = firstClassMent;
        data.protectNum = protectNum;
        data.firstClassName = firstClassName;
        data.firstClassType = firstClassType;
        data.firstClassDmg = firstClassDmg;

        EGGInfoList.Add(data);
    }

    public void ResetEventInfo() { eventInfoList.Clear(); }
    public void AddEventInfo(string eventText, int eventTime, int waitTime)
    {
        GreatBattleEventInfo data = new GreatBattleEventInfo();
        data.eventText = eventText;
        data.eventTime = eventTime;
        data.waitTime = waitTime;

        eventInfoList.Add(data);
    }
}

public class GreatBattleRankUserInfo
{
    public string userLoginKey;
    public string name;
    public int charTypeIdx;
    public int hitCnt;
    public int accDamage;
    public int gbItemIndex;
    public int rank = -1;

    /// <summary>
    /// Only rank and name are reset, and the other fields keep their last values.
    /// </summary>
    public void ResetRank() { rank = -1; name = string.Empty; }
}

public class GreatBattleAttackData
{
    public int refreshTime;
    public int addAttackTime;
    public List<int> monWepTypeList = new List<int>();
}

public class GreatBattleAttackResult
{
    public int eventeffect;
    public int weathereffect;
    public int resisteffect;
    public int addattackeffect;
    public int damage;
    public int nextaddattack;
}

public class GreatBattleWeaponData
{
    /// <summary>
    /// Every field starts at -1, and ResetData restores exactly these values.
    /// </summary>
    public int greatItemType=-1;
    public int greatItemNameIdx=-1;
    public int greatItemStatus=-1;
    public int greatItemAtk=-1;
    public int greatItemStatAtk=-1;

    public void ResetData()
    {
        greatItemType = -1;
        greatItemNameIdx = -1;
        greatItemStatus = -1;
        greatItemAtk = -1;
        greatItemStatAtk = -1;
    }
}

public class GreatBattleAttackRefreshData
{
    public int remainHP;
    public string firstClassMent;
}

public class GreatBattleWepBakeInfo
{
    public int maxcost;
    public int butanegastime;
    public int butanegascnt;
    public int haveHunterCoin;
    public int hunterCoinResetCnt;
    public int remainChargeCnt;
    public int resetHunterCoin;

    public Dictionary<int, bool> wepValidDic = new Dictionary<int, bool>();
    public Dictionary<int, int> cookyInfoDic = new Dictionary<int, int>();
    public Dictionary<int, int> drinkInfoDic = new Dictionary<int, int>();

    /// <summary>
    /// Clears only the three dictionaries, and the scalar fields keep their values.
    /// </summary>
    public void ResetAllData()
    {
        wepValidDic.Clear();
        cookyInfoDic.Clear();
        drinkInfoDic.Clear();
    }

    public void AddWepValidData(int index, bool isValid) { wepValidDic.Add(index, isValid); }
    /// <summary>
    /// An index with no entry counts as invalid.
    /// </summary>
    public bool IsWepValidData(int index)
    {
        if (!wepValidDic.ContainsKey(index))
            return false;

        return wepValidDic[index];
    }

    /// <summary>
    /// Both Add methods throw on a repeated index, so call ResetAllData before refilling.
    /// </summary>
    public void AddCookyInfo(int index, int itemCnt) { cookyInfoDic.Add(index, itemCnt); }
    public void AddDrinkInfo(int index, int itemCnt) { drinkInfoDic.Add(index, itemCnt); }
}
