/*
 * Shows a reward popup with a weapon's icon and name and closes it when its background is pressed.
 * MakeWeaponData hooks the press handler, reads the weapon from QueryDataManager.gbWeaponData, and
 * starts a one-second lock so the press that opened the popup cannot close it.
 */
using UnityEngine;
using System;

/// <summary>
/// Great Battle Reward Popup (보상 원화 표시)
/// </summary>

public class GreatBattleRewardPop : MonoBehaviour
{
    /// <summary>
    /// Starts true; MakeWeaponData sets it false, and the Invoke of DelayEnd one second later sets
    /// it back.
    /// </summary>
    bool bDelayEnd = true;
    
    public void MakeWeaponData()
    {
        GameObject backGround = GameObject.Find("MenuOutBackGround");

        if (backGround != null)
        {
            UIEventListener.Get(backGround).onPress += RunBtnAction;
        }

        // Icon info is found by item type and status, but the name below is looked up by a
        // separate name index.
        GreatBattleWepInfo wepInfo = DataManager.GetGBWepInfo(
            QueryDataManager.gbWeaponData.greatItemType,
            QueryDataManager.gbWeaponData.greatItemStatus
            );

        LoadAB.Instance.LoadGBItemIcon(wepInfo, GameObject.Find("Anchor_Weapon_icon"));
        GameObject.Find("Center_label").GetComponent<UILabel>().text =
            DataManager.GreatBattleWepNameList.Find(obj => obj.index == QueryDataManager.gbWeaponData.greatItemNameIdx).name;

        bDelayEnd = false;
        Invoke("DelayEnd", 1f);
    }

    void DelayEnd()
    {
        bDelayEnd = true;
    }

    void RunBtnAction(GameObject obj, bool isPress)
    {
        // Presses in the first second after MakeWeaponData are dropped.
        if (bDelayEnd == false)
        {
            return;
        }

        if (isPress == false)
        {
            return;
        }

        if (obj.name.Equals("MenuOutBackGround"))
        {
            MenuExit();
        }
    }

    void MenuExit()
    {
        AudioController.PlayEx(SoundNameExtern.click_clear);
        // Destroying the popup's own object also removes its timer and handlers.
        Destroy(gameObject);
    }
}
