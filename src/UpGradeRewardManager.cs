/*
 * Builds the upgrade-result screen from the first weapon card in
 * QueryDataManager.ReciveWeaponCardList. Start prepares the shared controllers and supplies fixed
 * card data when that list is empty. It then runs UISet to fill the labels, the star copies, the
 * experience bar and the 3D weapon view. Last, MakeMaxLevelNoticePop raises a popup when the card
 * went past its max level. The card, the name lookup built from tagged objects and the popup live
 * in fields shared by these steps, and the detail controller gets its tag data before UISet hands
 * it the card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UpGradeRewardManager : MonoBehaviour {

	/// <summary>
	/// Maps each object tagged UpgradeReward to its name; UISet fills it, and every later lookup
	/// depends on those exact names.
	/// </summary>
	Dictionary<string, GameObject> RewardDic = new Dictionary<string, GameObject>();
    WeaponCard Card;
    WeaponDetailController wepDetailController;

    /// <summary>
    /// Popup made by MakeMaxLevelNoticePop, kept here so the close callback can destroy it.
    /// </summary>
    GameObject MaxLevelNoticePop;
	void Start () {
		Extensions.SetScreenAndAudioController();
        WeaponManager.Instance.SetWeaponManager();
        GPlayer.LoadPlayerBasicInfoValue();
        // When no received card exists, fixed values built around a random weapon's index are
        // submitted, so the read of element 0 below has an entry.
        if (QueryDataManager.ReciveWeaponCardList.Count == 0)
        {
            QueryDataManager.DestoryData();
			var rnd_weaponLV = WeaponManager.Instance.getWeaponInfoRandom().uniq_idx;
			
			List <string>ef = new List<string> ();
			
			ef.Add ("캐릭터 효과");
			ef.Add ("요일 효과");
			ef.Add ("VIP 효과");
			ef.Add ("이벤트 효과");
			
            QueryDataManager.AddReciveDataForUpgradeFinshItem(
				rnd_weaponLV, 
				71100, 
				10, 
				40, 
				40, 
				50, 
				10000,
                10000,
                150,
                4000,
                4000,
                3,
                ItemType.upgrade_finsh,
                true,
                CardUpgradeState.Legend_Arousal,
                1600,
                15999,
               true,
               true,
               true,
                100,
				ef);
        }
		// Only the first card in the shared list is shown.
		Card = QueryDataManager.ReciveWeaponCardList [0];
		wepDetailController = FindObjectOfType (typeof(WeaponDetailController)) as WeaponDetailController;
        wepDetailController.GetDetailTag();
		UISet ();
        MakeMaxLevelNoticePop();

		AudioController.PlayEx (SoundNameExtern.weapon_result);
        // Counts one upgrade each time this screen starts.
        LeadBoardWithAchievements.Instance.UpgreadeCount();
		
	}
    void MakeMaxLevelNoticePop()
    {
        // No popup is made unless the card went past its max level, and MaxLevelNoticePop then
        // stays null.
        if (Card.ismaxlevelover)
        {
           
            if (Card.WeaponBasicInfo.isLimit3DWepExist == true)
            {
                // When a 3D weapon exists, the popup shows the icon at OldLevel beside the icon at
                // the new LV.
                MaxLevelNoticePop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/POP_UpgradeMaxLevel", PopUpSeq.seq_2);
                // The popup is not deleted on its own; closing it calls OnCloseMaxLevelNoticePop.
                MaxLevelNoticePop.GetComponent<MsgPop>().setNotAutoDel(OnCloseMaxLevelNoticePop, 1.0f, MSG_POP_TYPE.info);
                Transform cur_wepAnchor = Extensions.Search(MaxLevelNoticePop.transform, "cur_wep_Anchor");
                Transform old_wepAnchor = Extensions.Search(MaxLevelNoticePop.transform, "old_wep_Anchor");
                Extensions.SetWepIcon(Card.WeaponBasicInfo, old_wepAnchor.gameObject, false, false, false, false, false, Card.OldLevel, Card.legendry);
                Extensions.SetWepIcon(Card.WeaponBasicInfo, cur_wepAnchor.gameObject, false, false, false, false, false, Card.LV, Card.legendry);
            }
            else
            { // 3D 웨폰으로 강화가 안될때

				MaxLevelNoticePop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/POP_UpgradeMaxLevel_NOChangeWep", PopUpSeq.seq_2);
				MaxLevelNoticePop.GetComponent<MsgPop>().setNotAutoDel(OnCloseMaxLevelNoticePop, 1.0f, MSG_POP_TYPE.info);
				Transform cur_wepAnchor = Extensions.Search(MaxLevelNoticePop.transform, "cur_wep_Anchor");
                Extensions.SetWepIcon(Card.WeaponBasicInfo, cur_wepAnchor.gameObject, false, false, false, false, false, Card.LV, Card.legendry);
            }
        }
    }
    void OnCloseMaxLevelNoticePop()
    {
        DestroyObject(MaxLevelNoticePop);
    }
    void UISet()
    {

        // Dictionary.Add throws on a repeated name, so tagged objects need unique names; a name
        // missing from the scene makes the lookups below throw KeyNotFoundException.
        List<GameObject> TempUI = GameObject.FindGameObjectsWithTag("UpgradeReward").ToList();
        TempUI.ForEach(obj =>
        {
            RewardDic.Add(obj.name,obj);
        });

        // Chooses the case sprite by weapon type; a type not listed here leaves the name null.
        string WepTypestring = null;

        if (Card.WeaponBasicInfo.weaponType == WeaponType.GUN)
        {
            WepTypestring = "Case_Gun";
        }
        else if (Card.WeaponBasicInfo.weaponType == WeaponType.SWORD)
        {
            WepTypestring = "Case_sword";
        }
        else if (Card.WeaponBasicInfo.weaponType == WeaponType.AXE)
        {
            WepTypestring = "Case_Axe";
        }
        else if (Card.WeaponBasicInfo.weaponType == WeaponType.SPEAR)
        {
            WepTypestring = "Case_Lance";
        }
        else if (Card.WeaponBasicInfo.weaponType == WeaponType.MACE)
        {
            WepTypestring = "Case_Mace";
        }
        else if (Card.WeaponBasicInfo.weaponType == WeaponType.BOW)
        {
            WepTypestring = "Case_Bow";
        }

        
        UISprite WepTypesprite = RewardDic["Wep_Icon_Sprite"].GetComponent<UISprite>();
		
     	Extensions.SpriteChage (WepTypesprite, WepTypestring);

		// Star_00 is the template, and extra copies are set in a row to its right under the same
		// parent.
		var StarLevelObj = RewardDic["Star_00"];

		// The copy count is the grade's integer value minus 5001, so a value of 5003 puts two
		// copies beside the template.
		for (int i = 0; i < (int)Card.WeaponBasicInfo.weaponGrade - 5001; i++)
		{
			GameObject InstantiateStarLevel = Instantiate(StarLevelObj) as GameObject;
            InstantiateStarLevel.transform.parent = StarLevelObj.transform.parent;
            // Copy i sits (i+1) times the template's x scale to the right: with x at 0 and a scale
            // of 20, copies land at 20 and 40.
            InstantiateStarLevel.transform.localPosition = new Vector3(StarLevelObj.transform.localPosition.x + ( i+ 1 )* StarLevelObj.transform.localScale.x,StarLevelObj.transform.localPosition.y, StarLevelObj.transform.localPosition.z);
            InstantiateStarLevel.transform.localScale = new Vector3( StarLevelObj.transform.localScale.x, StarLevelObj.transform.localScale.y, StarLevelObj.transform.localScale.z);
                      
        }

        RewardDic["Atk_Value"].GetComponent<UILabel>().text = Card.Atk.ToString();
        RewardDic["Hp_Value"].GetComponent<UILabel>().text = Card.HP.ToString();
        RewardDic["Cost_Max"].GetComponent<UILabel>().text = Card.Cost.ToString();
        RewardDic["upgrade_rate"].GetComponent<UILabel>().text = Card.Totalupgrade_rate.ToString();
        RewardDic["CurLv"].GetComponent<UILabel>().text = Card.LV.ToString();
        RewardDic["CurLvMax"].GetComponent<UILabel>().text = Card.MaxLV.ToString();
        RewardDic["OldLv"].GetComponent<UILabel>().text = Card.OldLevel.ToString();
        RewardDic["OldLvMax"].GetComponent<UILabel>().text = Card.OldMaxLevel.ToString();
		RewardDic ["PlusAtk"].GetComponent<UILabel> ().text = Card.upgrade_atk.ToString ();
		RewardDic ["PlusHp"].GetComponent<UILabel> ().text = Card.upgrade_hp.ToString ();

        RewardDic["Lv_Label"].GetComponent<UILabel>().text = string.Format("{0}/{1}",Card.LV, Card.MaxLV );

		// Stops the alpha tween on values that did not change, so only a raised level or max level
		// animates.
		if (Card.MaxLV == Card.OldMaxLevel) 
		{
			RewardDic["CurLvMax"].GetComponent<TweenAlpha>().enabled = false;
			RewardDic["div_mark"].GetComponent<TweenAlpha>().enabled = false;
		}
		if (Card.LV == Card.OldLevel) 
		{
			RewardDic["CurLv"].GetComponent<TweenAlpha>().enabled = false;
		}
        RewardDic["LimitCount"].GetComponent<UILabel>().text = Card.limitCount.ToString();

		if (!Card.isLimitUpgrade) 
		{ // 무제한 강화되었으면 MAX 스프라이트 안보여줌
			RewardDic["MaxUp_Sprite"].SetActive(false);
		}
        RewardDic["WeaponName"].GetComponent<UILabel>().text = Card.WeaponBasicInfo.name;

        // Reading these as floats keeps the ratio below from integer division: 30 of 120 gives
        // 0.25, while a MaxExp of 0 gives infinity or NaN rather than an exception.
        float curexp = Card.curExp;
        float maxexp = Card.MaxExp;

        if(DevSetting.isONDebug)
            Debug.Log("curexp : " + curexp + "maxexp : " + maxexp);

        RewardDic["Progress Bar"].GetComponent<UISlider>().sliderValue = curexp / maxexp;

		QueryDataManager.MakeNormalCardIcon (RewardDic ["IconAnchor"], Card, true);

        GameObject Weapon3dObject= null;
        GameObject Weapon3dObject2 = null;

        GameObject WeaponAnchor = GameObject.Find("Anchor_wep_1");
		bool Legendary = Card.legendry;
        // Both loads report their object through a callback. The AddComponent below uses the first
        // one, so that callback must already have run when Set3DWepFor2DViewAB returns.
        LoadAB.Instance.Set3DWepFor2DViewAB(Card.WeaponBasicInfo, Card.LV, Legendary, Weapon3dObject, WeaponAnchor, (obj) => { Weapon3dObject = obj; });
        LoadAB.Instance.Set3DWepFor2DViewSubAB(Card.WeaponBasicInfo, Card.LV, Legendary, Weapon3dObject2, WeaponAnchor, (obj) => { Weapon3dObject2 = obj; });

        ItemStorage obj1 = Weapon3dObject.AddComponent<ItemStorage>();
        obj1.Unique_idx = Card.WeaponBasicInfo.uniq_idx;

        // These two reward panels are the objects the detail controller shows or hides.
        List<GameObject> menuStars = new List<GameObject>();
        menuStars.Add(GameObject.Find("UI_UpgradeReward_01"));
        menuStars.Add(GameObject.Find("UI_UpgradeReward_02"));   
        wepDetailController.SetShowHideList(menuStars);
        wepDetailController.SetNoGridManagerUse(Card);

    }
}
