/*
 * Drives the raid attack screen: it loads the player's attack state from the server, shows it,
 * sends an attack when the fight button is pressed, and plays the result as a timed chain of
 * steps. Awake registers the tagged buttons and UI elements by name, then asks for the attack info
 * and fills the screen once it arrives. An attack runs AttackResult → DisappearEnd → NearCameraEnd
 * → AttackEnd → SkillEnd → DamageEnd → FarCameraEnd → EndReward → AttackProcessEnd, each step
 * scheduled by Invoke with a fixed or computed delay. The steps share state through fields set in
 * AttackResult (damage, reward counts) and through static QueryDataManager data. bAttackProcess is
 * true from AttackResult until AttackProcessEnd and blocks most button input in between.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class GreatBattleAttackManager : MonoBehaviour
{
    /// <summary>
    /// Reward kinds that FarCameraEnd can pick; ShowAttackReward chooses a prefab, label and sound
    /// for each.
    /// </summary>
    public enum GBAttackReward
    {
        SOUL,
        STMINA,
        GOLD,
        STUFF,
        ITEM
    }


    /// <summary>
    /// Tagged UI objects keyed by GameObject name. Most methods reach their widgets only through
    /// this map, so the scene's object names are part of the contract.
    /// </summary>
    Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();
    /// <summary>
    /// Tagged buttons keyed by name. The rebattle popup overwrites entries with the same name when
    /// it is created.
    /// </summary>
    Dictionary<string, GameObject> BtnObj = new Dictionary<string, GameObject>();
    private GreatBattleTicket gbTicket;
    private GreatBattleWeather gbWeather;
    private GreatBattleAlarm gbAlarm;

    private Animation gbBaseAni;

    private GameObject rebattlePop;
    private GameObject gbAttackObj;    
    private GameObject gbDamageObj;

    /// <summary>
    /// Both camera tweens come from the 3D camera's TweenPosition components, in component order:
    /// the first moves in, the second moves back out.
    /// </summary>
    private TweenPosition goNearTween;
    private TweenPosition goFarTween;

    /// <summary>
    /// Damage of the last attack, set in AttackResult and written into the floating damage label in
    /// SkillEnd.
    /// </summary>
    private int nCurrentDamage;
    private int nEggMaxHP;
    private int nSelectEggIndex;

    /// <summary>
    /// Each checker is armed with SetTimeChecker and advanced every frame in RemainTimeUpdate.
    /// </summary>
    TimeChecker refreshTimeChecker = new TimeChecker(false);
    TimeChecker mainTimeChecker = new TimeChecker(false);
    TimeChecker rankTimeChecker = new TimeChecker(false);
    /// <summary>
    /// Runs the follow-up attack window. While it has not ended, the next attack counts as a
    /// follow-up (see ReqMonsterAttack).
    /// </summary>
    TimeChecker addAtkTimeChecker = new TimeChecker(false);
    TimeChecker firstClassTimeChecker = new TimeChecker(false);

	/// <summary>
	/// Gap in seconds between the bonus-effect popups that NearCameraEnd schedules. It also
	/// lengthens the wait before AttackEnd by the same amount for each shown effect.
	/// </summary>
	[SerializeField]
	float fEventTime = 1f;

	/// <summary>
	/// Delays in seconds after AttackEnd. Each entry schedules one EffectSoundPlay call, so the
	/// list's length sets how many impact sounds play.
	/// </summary>
	public List<float> SkillSoundTime = new List<float>();

    /// <summary>
    /// Attack number within the current follow-up chain, sent to the server with each attack. It
    /// counts 1, 2, 3 and then starts again at 1.
    /// </summary>
    int nAddAtkCnt;

    List<GameObject> rankGameObjectList = new List<GameObject>();
    List<GameObject> wepGameObjectList = new List<GameObject>();

    /// <summary>
    /// Rank value currently shown while FixedUpdate counts up toward the real rank. fMixGap is the
    /// step added on each fixed tick.
    /// </summary>
    float fMixRank;
    float fMixGap;
    /// <summary>
    /// True from AttackResult until AttackProcessEnd, or until Update sees the ticket slider
    /// finish. BtnRunAction ignores normal buttons while it is set.
    /// </summary>
    bool bAttackProcess;

    UISprite bgSprite;
    Animation skillHitAni;

    private int wepIndex;
    private GameObject wepImg;
    private GameObject charImg;
    private GameObject skillHitObj;

    /// <summary>
    /// Reward data from the last attack result. itemIdx of 0 or -1 means no item, and a count of 0
    /// means that reward is not shown.
    /// </summary>
    private int itemIdx;
    private int itemCnt;
    private int getGoldCnt;
    private int getStaCnt;
    private int getStuffCnt;
    private int getSoulCnt;

    private GameObject rewardObj;

    private UISlider ticketSlider;
    private GameObject ticketObject;

    #region Ani Sound SetUp
    /// <summary>
    /// Index into playSkillSoundSeq for the next EffectSoundPlay call. AttackEnd sets it back to 0
    /// so every attack starts at the first sound.
    /// </summary>
    private int EffectSoundPlayCounter = 0;
    /// <summary>
    /// Impact sounds played in order by EffectSoundPlay. The order wraps after the fourth entry.
    /// </summary>
    private string[] playSkillSoundSeq = {SoundNameExtern.attack_swordimpact, SoundNameExtern.attack_swordimpact, SoundNameExtern.attack_gunimpact, SoundNameExtern.attack_swordimpact};
    #endregion

    void Awake()
    {
        Extensions.SetScreenAndAudioController();

        // With no scene set yet (the scene opened directly rather than through a scene move), the
        // scene registers itself so the shared scene data calls have something to read.
        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
        {
            SceneManager.SetCurrentScene(SCENE_INFO.GREATBATTLE_ATTACK_SCENE);
            SceneManager.SetData(SCENE_INFO.GREATBATTLE_ATTACK_SCENE, "test");
        }

        // Starts ended, so the first-class countdown has no effect until SetFirstClassTime arms
        // it.
        firstClassTimeChecker.IsTimeEnd = true;
        // Buttons and elements must be collected before the server reply, because InitData and
        // SetAttackInfo read UIElementDic.
        RegistBtn();
        GetUIElementList();
        // The attack screen's data (weapon types, tickets, the weapon, hit points) comes first.
        GreatBattleReceiver.Instance.ReqAttackInfo(() => { InitData(); SetAttackInfo(); });
    }

    /// <summary>
    /// Handles a placement reward string made of '|'-separated fields: an item index, then a count.
    /// It needs at least two numeric fields once cash items are filtered out. Every branch returns
    /// without showing anything. Only the item checked inside the inner block changes data: its
    /// count is added to joinTicketCnt. The other listed indexes are dropped.
    /// </summary>
    void onFiveRockReward(string result)
    {
        if (result == null) return;
        string[] temp = result.Split('|');

        if (temp != null)
        {
            // Entries whose first field names a cash item are ignored before any number parsing.
            if (temp[0].Contains("cashitem"))
                return;

            int itemIdx = Convert.ToInt32(temp[0]);
            int itemCnt = Convert.ToInt32(temp[1]);

            ItemSheet itemSheet = DataManager.ItemSheetList.Find(obj => { return obj.Idx == itemIdx; });

            if (itemSheet != null)
            {
                if ((itemSheet.Idx == 11000 || itemSheet.Idx == 11001) ||  // 사과 나눔
                    (itemSheet.Idx == 9700 || itemSheet.Idx == 44000 || itemSheet.Idx == 44001 || itemSheet.Idx == 44002) ||  // 신비의 약병 생명력 회복
                    (itemSheet.Idx == 9600) ||  // 신비의 약병 스테미나 회복
                    (itemSheet.Idx == 9500) ||  // 신비의 약병 영혼 회복시킴
                    (itemSheet.Idx == 9100) ||  // 보이지 않는 보물 상자
                    (itemSheet.Idx == 9000 || itemSheet.Idx == 9001) ||  // 아리송한 뽑기 상자
                    (itemSheet.Idx == 9900))  // 거인 영웅의 캐럴 소환서
                {
                    // 소량이라서 표시하지 않아도 됨.
                    if (itemSheet.Idx == 9900)
                        QueryDataManager.gbAtkBaseData.joinTicketCnt += itemCnt;
                    return;
                }
            }

            return;
        }
    }
    /// <summary>
    /// Finds only active objects tagged bt_element. The Dictionary Add throws on a second button
    /// with the same name, so button names in the scene must be unique. The Android back key is
    /// routed to MoveBackScene.
    /// </summary>
    void RegistBtn()
    {
        GameObject[] BtnList = GameObject.FindGameObjectsWithTag("bt_element");
        BtnList.ToList().ForEach((GameObject obj) =>
        {
            BtnObj.Add(obj.name, obj);
            UIEventListener.Get(obj).onPress += this.BtnRunAction;
        });

        AppExitForAndroid.SetOnMainBackBtn(this.MoveBackScene);
    }


    /// <summary>
    /// Builds UIElementDic from active objects tagged element, with the same unique-name rule. It
    /// then caches the components that other methods use. The base and skill-hit animations are
    /// stopped so nothing plays until an attack starts them.
    /// </summary>
    void GetUIElementList()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("element");
        objs.ToList().ForEach((GameObject obj) => { UIElementDic.Add(obj.name, obj); });

        LoadAB.Instance.LoadGBAngel("DL_GB_Angel001", UIElementDic["Anchor_Angel"]).GetComponentInChildren<UISprite>();

        gbTicket = UIElementDic["GB_Ticket"].GetComponent<GreatBattleTicket>();
        gbWeather = UIElementDic["GB_Weather"].GetComponent<GreatBattleWeather>();
        gbAlarm = UIElementDic["GB_Alam"].GetComponent<GreatBattleAlarm>();

        UIElementDic["rank_now"].SetActive(true);
        UIElementDic["rank_final"].SetActive(false);

        bgSprite = LoadAB.Instance.LoadMainBG("GB_Attackback", UIElementDic["SkillHit"]).GetComponentInChildren<UISprite>();

        gbBaseAni = UIElementDic["Angel_Base"].GetComponent<Animation>();
        gbBaseAni.animation.Stop();

        skillHitAni = UIElementDic["SkillHit"].GetComponent<Animation>();
        skillHitAni.animation.Stop();

        TweenPosition[] tweens = UIElementDic["3D_Camera"].GetComponents<TweenPosition>();

        // The component order on the camera decides which tween is near and which is far.
        goNearTween = tweens[0];
        goFarTween = tweens[1];

        goNearTween.enabled = false;
        goFarTween.enabled = false;
    }

    /// <summary>
    /// Single press handler for every registered button, the rebattle popup's buttons and the
    /// ticket popup background. NGUI onPress fires on both press and release, and only presses act
    /// outside an attack. During an attack, the only accepted input is a tap on the ticket popup
    /// background, which ends the attack sequence early.
    /// </summary>
    void BtnRunAction(GameObject go, bool isPress)
    {
        if (bAttackProcess)
        {
            // This branch comes before the isPress test, so a release on the background also ends
            // the sequence.
            if (go.name.Equals("MenuOutBackGround") && ticketObject != null)
            {
                AppExitForAndroid.ClearOnBackPopBtn();
                AttackProcessEnd();
            }

            return;
        }

        if (isPress == false)
            return;

        if (go.name.Equals("BT_BackToMain"))
        {
            MoveBackScene();
        }
        else if (go.name.Equals("BT_Fight") || go.name.Equals("BT_Battle"))
        {
            AppExitForAndroid.ClearOnBackPopBtn();
            DestroyImmediate(rebattlePop);
            ReqMonsterAttack();
        }
        else if (go.name.Equals("BT_Weapon") || go.name.Equals("BT_Weapon2"))
        {
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GREATBATTLE_WEP_SCENE);
        }
        else if (go.name.Equals("MenuOutBackGround"))    // 띄워진 팝업의 뒤에 깔린 검은 박스
        {
            AppExitForAndroid.ClearOnBackPopBtn();

            AttackProcessEnd();
            DestroyImmediate(rebattlePop);
        }
        else if (go.name.Equals("BT_Close"))    // 현재 이 스크립트에서는 재도전 팝업에서 밖에 없음.
        {
            AppExitForAndroid.ClearOnBackPopBtn();
			DestroyImmediate(rebattlePop);
        }
        else if (go.name.Equals("BT_AllRanking"))
        {
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.RANKING);
        }
        else if (go.name.Equals("BT_Indemnification"))
        {
            AudioController.PlayEx(SoundNameExtern.get_item_a);
            PlugInManager.Instance.SetWebView(WebViewType.GreatBattle_Reward_Info, null);
        }
        else if (go.name.Equals("BT_Detail"))
        {
            AudioController.PlayEx(SoundNameExtern.get_item_c);
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.USER_PROFILE);
        }
        else if (go.name.Equals("BT_GoPanSite"))
        {
            PlugInManager.Instance.MoveGoPanSite();
        }
    }

#region ButtonEvent
    void MoveBackScene()
    {
		GreatBattleReceiver.Instance.MsgAllClear();
        MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GREATBATTLE_SCENE);
    }
#endregion

	/// <summary>
	/// Resets the per-entry state for the joined map. It looks up max HP and the monster name, and
	/// resets the follow-up chain to its first attack with the window ended. It then lays out one
	/// icon for each weapon type in the attack data.
	/// </summary>
	void InitData()
	{
        nSelectEggIndex = GreatBattleManager.ConvertToIndex(QueryDataManager.gbProcessData.joinMapIndex);
        nEggMaxHP = QueryDataManager.gbProcessData.GetMonsterHP(QueryDataManager.gbProcessData.joinMapIndex);


        addAtkTimeChecker.IsTimeEnd = true;
        nAddAtkCnt = 1;
		SetEmergency(false);

        // Find returns null when no monster entry matches joinMapIndex, and the next line then
        // reads its name.
        GreatBattleMonsterInfo currGBMonInfo = DataManager.GreatBattleMonList.Find(obj => {
			return obj.index == QueryDataManager.gbProcessData.joinMapIndex;
		});

        UIElementDic["EggName"].GetComponent<UILabel>().text = currGBMonInfo.name;


        #region 캐릭터가 가진 사용 가능한 무기 타입 보여주기
		foreach (GameObject go in wepGameObjectList)
		{
			DestroyImmediate(go);
		}
        wepGameObjectList.Clear();

		GameObject clone = null;
        float first_pos = 0f;

		for (int i = 0; i < QueryDataManager.gbAtkData.monWepTypeList.Count; i++)
		{
			clone = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/GB_Weapon_Icon", UIElementDic["Angel_Weapon"], true);

			// Each known weapon type code selects a sprite. A code with no case keeps the prefab's
			// own sprite.
			switch (QueryDataManager.gbAtkData.monWepTypeList[i])
			{
				case 710000:
					Extensions.SpriteChage(clone.GetComponent<UISprite>(), "Weapon_Knife");
				break;
				case 720000:
					Extensions.SpriteChage(clone.GetComponent<UISprite>(), "Weapon_Ax");
				break;
				case 730000:
					Extensions.SpriteChage(clone.GetComponent<UISprite>(), "Weapon_Bow");
				break;
				case 740000:
					Extensions.SpriteChage(clone.GetComponent<UISprite>(), "Weapon_Gun");
				break;
				case 750000:
					Extensions.SpriteChage(clone.GetComponent<UISprite>(), "Weapon_Blunt");
				break;
				case 760000:
					Extensions.SpriteChage(clone.GetComponent<UISprite>(), "Weapon_Lance");
				break;
			}

			// Icons sit in a row 42 units apart: the first at x=0, the third at x=84.
			clone.transform.localPosition = new Vector3(first_pos, 0f, 0f);
			first_pos += 42f;
		}
        #endregion
	}

	/// <summary>
	/// Changes the red alert overlay, the background and cloud tint, and the music. Update calls
	/// this every frame, so the early return when the state is unchanged keeps the music from
	/// restarting each frame.
	/// </summary>
	void SetEmergency(bool bEmergency)
	{
        if (UIElementDic["GB_Red"].activeSelf == bEmergency)
            return;

		UIElementDic["GB_Red"].SetActive(bEmergency);

		UISprite[] cloudSprites =  UIElementDic["Anchor_Clouds"].GetComponentsInChildren<UISprite>();

		if (bEmergency)
		{
            AudioController.PlayMusic(SoundNameExtern.ActionBannerSound, 1f);
			bgSprite.color = new Color(1f, 0.62f, 0.7f);

			foreach (UISprite sp in cloudSprites)
			{
				sp.color = new Color(1f, 0.62f, 0.7f);
			}
		}
		else
		{
			bgSprite.color = Color.white;

			foreach (UISprite sp in cloudSprites)
			{
				sp.color = Color.white;
			}

            AudioController.PlayMusic(SoundNameExtern.BattleBG_Loop, 1f);
		}
	}

	/// <summary>
	/// Fills the screen once the attack info has arrived. It shows the ticket count and refreshes
	/// weather, alarm and tickets. It starts the repeating refresh and rank polls and shows the
	/// equipped weapon, or the no-weapon panel when greatItemNameIdx is -1.
	/// </summary>
	void SetAttackInfo()
	{
        // 도전 횟수 표시.
        gbTicket.UpdateTicketUI();

        RefreshAttackState();
		// ReqRefreshData re-arms this same checker, so passing it here starts a poll that repeats
		// every refreshTime.
		refreshTimeChecker.SetTimeChecker(QueryDataManager.gbAtkData.refreshTime, ReqRefreshData);

        ReqRefreshRankData();

        // 갖고 있는 무기 표시.
        if (QueryDataManager.gbWeaponData.greatItemNameIdx != -1)
        {
            UIElementDic["exist_Weapon"].SetActive(true);
            UIElementDic["none_Weapon"].SetActive(false);
            
            UIElementDic["attack"].GetComponent<UILabel>().text = QueryDataManager.gbWeaponData.greatItemAtk.ToString();
            UIElementDic["label_attribute_num"].GetComponent<UILabel>().text = QueryDataManager.gbWeaponData.greatItemStatAtk.ToString();
            // Find returns null when no name entry matches, and .name is read from the result
            // directly.
            UIElementDic["label_swordname"].GetComponent<UILabel>().text = DataManager.GreatBattleWepNameList.Find(obj => obj.index == QueryDataManager.gbWeaponData.greatItemNameIdx).name;

            if (QueryDataManager.gbWeaponData.greatItemStatus == 1)     // 번개
            {
                UIElementDic["attribute_fire"].SetActive(false);
                UIElementDic["attribute_lightning"].SetActive(true);
                UIElementDic["attribute_wind"].SetActive(false);
            }
            else if (QueryDataManager.gbWeaponData.greatItemStatus == 2)    // 바람
            {
                UIElementDic["attribute_fire"].SetActive(false);
                UIElementDic["attribute_lightning"].SetActive(false);
                UIElementDic["attribute_wind"].SetActive(true);
            }
            else                                                            // 화염
            {
                UIElementDic["attribute_fire"].SetActive(true);
                UIElementDic["attribute_lightning"].SetActive(false);
                UIElementDic["attribute_wind"].SetActive(false);
            }

            // The weapon icon is looked up by type and attribute status, not by the name index.
            GreatBattleWepInfo gbWepInfo = DataManager.GetGBWepInfo(QueryDataManager.gbWeaponData.greatItemType, QueryDataManager.gbWeaponData.greatItemStatus);
            LoadAB.Instance.LoadGBItemIcon(gbWepInfo, UIElementDic["GBItem_Anchor"]);

        }
        else
        {
            UIElementDic["none_Weapon"].SetActive(true);
            UIElementDic["exist_Weapon"].SetActive(false);
        }
	}

	/// <summary>
	/// Refreshes the parts of the screen that come from the periodic refresh data. ReqRefreshData
	/// passes this method as the server callback.
	/// </summary>
	void RefreshAttackState()
	{
        // 날씨 리프레시
        gbWeather.UpdateWeather();

        // 긴급 퀘스트 리프레시
        gbAlarm.SetEventData();

        gbTicket.UpdateTicketCnt();
	}

	/// <summary>
	/// Updates the HP bar, percent label, hit count, total damage and HP text from the latest
	/// refresh and rank data. For display only, a small nonzero remaining HP is raised to a floor,
	/// so the bar stays visible until HP is really 0.
	/// </summary>
	void UpdateAttackData()
	{
        float hpPercent;
		float maxHp = nEggMaxHP;
		float tempMaxHp = maxHp;
		float currHp = QueryDataManager.gbAtkRefreshData.remainHP;

		// Divides by 10 until the value drops below 10; the loop divides at least once.
		// Multiplying back by 10 gives a floor between 10 and 100. For max HP 123456: 12345.6,
		// 1234.56, 123.456, 12.3456, 1.23456, which gives a floor of 12.3456.
		while (true)
		{
			tempMaxHp /= 10f;
			if (tempMaxHp < 10f)
				break;
		}

		tempMaxHp *= 10f;

		// Only HP strictly between 0 and the floor is raised. The HP text at the end still shows
		// the real remainingHP.
		if (currHp < tempMaxHp && currHp > 0)
			currHp = tempMaxHp;

		// The slider gets the raw ratio before the clamp below, so negative HP is passed to the
		// slider unchanged.
		hpPercent = currHp / maxHp; 

		UIElementDic["MonsterHP_Slider"].GetComponent<UISlider>().sliderValue = hpPercent;

		hpPercent *= 100f;

		if (hpPercent < 0f)
			hpPercent = 0f;

		// Below 1% the label shows the float's default string, for example 0.4%.
		if (hpPercent < 1f)
		{
			UIElementDic["Percent"].GetComponent<UILabel>().text = hpPercent.ToString() + "%";
		}
		else
		{
			// Above 1% the label depends on the first character of the fractional part's string.
			// For 42.7 the string is "0.7", which starts with '0', so the label reads 42%. Other
			// first characters use one decimal place.
			string s = (hpPercent - (int)hpPercent).ToString();

			if (s[0] != '0')
				UIElementDic["Percent"].GetComponent<UILabel>().text = string.Format("{0:F1}%", hpPercent);
			else
				UIElementDic["Percent"].GetComponent<UILabel>().text = ((int)hpPercent).ToString() + "%";
		}

		// The labels are only rewritten when the text differs.
		if (QueryDataManager.gbMyRank.hitCnt.ToString() != UIElementDic["Hit_Num"].GetComponent<UILabel>().text)
		{
			UIElementDic["Hit_Num"].GetComponent<UILabel>().text = QueryDataManager.gbMyRank.hitCnt.ToString();
		}
		if (QueryDataManager.gbMyRank.accDamage.ToString() != UIElementDic["damage_num"].GetComponent<UILabel>().text)
		{
			UIElementDic["damage_num"].GetComponent<UILabel>().text = QueryDataManager.gbMyRank.accDamage.ToString();
		}

        UIElementDic["Hp_Label"].GetComponent<UILabel>().text = QueryDataManager.gbAtkRefreshData.remainHP.ToString("#,##0") + " / " + nEggMaxHP.ToString("#,##0");
	}

	/// <summary>
	/// Callback of the rank poll. It shows the player's rank, name, face icon and equipped raid
	/// weapon, then updates the attack numbers. The face icon is loaded once. The weapon icon is
	/// rebuilt only when gbItemIndex changes.
	/// </summary>
	void UpdateRankInfo()
	{
		UIElementDic["Level"].GetComponent<UILabel>().text = QueryDataManager.gbMyRank.rank.ToString();

		if (QueryDataManager.gbMyRank.name != UIElementDic["RankName"].GetComponent<UILabel>().text)
		{
			UIElementDic["RankName"].GetComponent<UILabel>().text = QueryDataManager.gbMyRank.name.ToString();
		}

		// 내 캐릭터 모시
        if (charImg == null)
        {
            CharacterInfoSheet currCharInfo = DataManager.charinfoBasicList.Find(obj => { return obj.index == QueryDataManager.gbMyRank.charTypeIdx; });

            if (currCharInfo != null)
			    charImg = LoadAB.Instance.LoadCharFaceIcon(currCharInfo, UIElementDic["Anchor_Face_Icon"]);
        }

		// Ranks below 10 show at once. Higher ranks start the count-up in FixedUpdate from 1,
		// stepping by 5% of the rank. Rank 200 steps by 10: 1, 11, …, 191, then 201, which is
		// clamped to 200, so it takes 20 ticks.
		if (QueryDataManager.gbMyRank.rank < 10)
		{
			fMixRank = (float)QueryDataManager.gbMyRank.rank;
			UIElementDic["Level"].GetComponent<UILabel>().text = QueryDataManager.gbMyRank.rank.ToString();
		}
		else
		{
            fMixRank = 1f;
			fMixGap = (float)QueryDataManager.gbMyRank.rank * 0.05f;
		}

		// 무기 표시.
        if (wepIndex != QueryDataManager.gbMyRank.gbItemIndex) 
		{
            // Storing the index first means a missing weapon entry is not looked up again on the
            // next poll.
            wepIndex = QueryDataManager.gbMyRank.gbItemIndex;
     
            if (wepImg != null)
            {
                DestroyImmediate(wepImg);
            }

            GreatBattleWepInfo currWepInfo = DataManager.GreatBattleWepList.Find(obj => { return obj.index == QueryDataManager.gbMyRank.gbItemIndex; });

            if (currWepInfo != null)
            {
                wepImg = LoadAB.Instance.LoadGBItemIcon(currWepInfo, UIElementDic["Anchor_WeaponIcon"]);
            }
		}

		UpdateAttackData();
	}

	/// <summary>
	/// Advances all four timers once per frame, shows the follow-up window's remaining seconds, and
	/// removes the rebattle popup once that window has ended. The popup is only offered while a
	/// follow-up attack is possible.
	/// </summary>
	void RemainTimeUpdate()
	{
        addAtkTimeChecker.TimeUpdate();
		refreshTimeChecker.TimeUpdate();
		rankTimeChecker.TimeUpdate();
		firstClassTimeChecker.TimeUpdate();

        if (UIElementDic.ContainsKey("accTimeNum") && UIElementDic["accTimeNum"] != null) { 
        UIElementDic["accTimeNum"].GetComponent<UILabel>().text = addAtkTimeChecker.SecondStr;
        }

		if (addAtkTimeChecker.IsTimeEnd && rebattlePop != null)
		{
            DestroyObject(rebattlePop);     // 공중떠다니는 재도전 팝업이 있으면 삭제시켜줌.
		}
	}

	/// <summary>
	/// Runs the rank count-up one step per fixed tick. It only steps while the attack process flag
	/// is on, the rank panel is visible, a map is joined, the rank is known and the shown value has
	/// not reached the rank.
	/// </summary>
	void FixedUpdate()
	{
		if (QueryDataManager.gbBaseData.isAttackProcess && UIElementDic["GB_RANK"].activeSelf && QueryDataManager.gbProcessData.joinMapIndex != -1 && QueryDataManager.gbMyRank.rank != -1 && (int)fMixRank != QueryDataManager.gbMyRank.rank)
		{
			fMixRank += fMixGap;
			
			if (fMixRank > QueryDataManager.gbMyRank.rank)
				fMixRank = (float)QueryDataManager.gbMyRank.rank;

			UIElementDic["Level"].GetComponent<UILabel>().text = ((int)fMixRank).ToString();
		}
	}

    /// <summary>
    /// Besides the timers and alert state, this drains the ticket popup slider by 0.2 per second.
    /// It stops at 1 − gained/max tickets. With 3 of 10 gained, it stops at 0.7 after 1.5 seconds,
    /// then AttackProcessEnd runs half a second later.
    /// </summary>
    void Update()
    {
		RemainTimeUpdate();
        SetEmergency(gbAlarm.IsAlarm());

        if (bAttackProcess && ticketObject != null && ticketObject.activeSelf)
        {
            ticketSlider.sliderValue -= Time.deltaTime * 0.2f;


            if (ticketSlider.sliderValue <= 1 - ((float)QueryDataManager.gbRewardInfo.getTicketCnt / (float)QueryDataManager.gbRewardInfo.maxTicketCnt))
            {
                // Clearing the flag first stops this block from scheduling AttackProcessEnd again
                // on later frames.
                bAttackProcess = false;
                Invoke("AttackProcessEnd", 0.5f);
            }
        }
    }

	void SetFirstClassTime(int nRemainTime)
	{
		firstClassTimeChecker.SetTimeChecker(nRemainTime, null);
	}

	/// <summary>
	/// Polls refresh data and re-arms its own checker at once, without waiting for the reply, so
	/// polls run every refreshTime whether or not earlier replies have arrived.
	/// </summary>
	void ReqRefreshData()
	{
		GreatBattleReceiver.Instance.ReqAttackRefreshInfo(RefreshAttackState);
		refreshTimeChecker.SetTimeChecker(QueryDataManager.gbAtkData.refreshTime, ReqRefreshData);
	}


    /// <summary>
    /// The rank poll works the same way, with UpdateRankInfo as the reply handler.
    /// </summary>
    void ReqRefreshRankData()
    {
        GreatBattleReceiver.Instance.ReqRankInfo(UpdateRankInfo);
        rankTimeChecker.SetTimeChecker(QueryDataManager.gbAtkData.refreshTime, ReqRefreshRankData);
    }

	/// <summary>
	/// Checks that a ticket and a weapon are available, then works out the follow-up number before
	/// sending the attack. An attack inside the window set by the last AttackResult adds 1 to the
	/// chain. Otherwise the chain restarts at 1.
	/// </summary>
	void ReqMonsterAttack()
	{
        // 도전할 수 있는 횟수가 없을 경우
        if (QueryDataManager.gbAtkBaseData.remainTicketCnt == 0 && QueryDataManager.gbAtkBaseData.joinTicketCnt == 0)
        {
            Extensions.SetPopToSetMessage(InfoText.LABEL_NOT_ENOUGH_BATTLE_TICKET, MSG_POP_TYPE.Warning);
			return;
        }

        // 무기를 착용하지 않았을 경우
		if (QueryDataManager.gbWeaponData.greatItemNameIdx == -1)
		{
			Extensions.SetPopToSetMessage(InfoText.LABEL_NEED_BATTLE_WEAPON, MSG_POP_TYPE.Warning);
			return;
		}

		if (!addAtkTimeChecker.IsTimeEnd)
			nAddAtkCnt++;
		else
			nAddAtkCnt = 1;

        if (DevSetting.isONDebug)
            Debug.Log("-------- Add Attack Cnt : " + nAddAtkCnt + " -----------------");
		GreatBattleReceiver.Instance.ReqAttackStart(nAddAtkCnt, AttackResult);
	}

    /// <summary>
    /// First step after the result: it lets the near tween run and, after 0.7 seconds, moves on to
    /// the attack scene.
    /// </summary>
    void DisappearEnd()
    {
        // The tween groups are swapped so the near tween is the active one. DamageEnd swaps them
        // back for the return move.
        goNearTween.tweenGroup = 1;
        goFarTween.tweenGroup = 0;

        goNearTween.enabled = true;
        goNearTween.Reset();
        goNearTween.ResetTime();

        Invoke("NearCameraEnd", 0.7f);
    }

    /// <summary>
    /// Stops the camera move and spawns the attack scene with the player's character sprite. It
    /// schedules a popup for each nonzero bonus effect, fEventTime apart, and schedules AttackEnd
    /// half a second after the last one. Two effects with fEventTime 1 play at 0 s and 1 s, and
    /// AttackEnd runs at 2.5 s; with none, AttackEnd runs at 0.5 s.
    /// </summary>
    void NearCameraEnd()
    {
        goNearTween.enabled = false;
        gbAttackObj = Extensions.AddChildToParentTypeNGUI("Prefabs/GB_Action/GB_ATK_SCENE", PopUpSeq.seq_3);
        UISprite m_chrSprite = GameObject.Find("Chr_Sprite").GetComponent<UISprite>();

        // Character type codes without a case leave the sprite as the prefab has it.
        if (GPlayer.CharTypeIdx == 20000)
        {
            Extensions.SpriteChage(m_chrSprite, "chr_01");
        }
        else if (GPlayer.CharTypeIdx == 30000)
        {
            Extensions.SpriteChage(m_chrSprite, "chr_02");
        }
        else if (GPlayer.CharTypeIdx == 40000)
        {
            Extensions.SpriteChage(m_chrSprite, "chr_03");
        }
        else if (GPlayer.CharTypeIdx == 50000)
        {
            Extensions.SpriteChage(m_chrSprite, "chr_04");
        }
        else if (GPlayer.CharTypeIdx == 60000)
        {
            Extensions.SpriteChage(m_chrSprite, "chr_05");
        }
        

        float time = 0f;

        if (QueryDataManager.gbAtkResultData.addattackeffect != 0)
        {
            Invoke("ShowAddAttackEffect", time);
            time += fEventTime;
        }

        if (QueryDataManager.gbAtkResultData.eventeffect != 0)
        {
            Invoke("ShowEventEffect", time);
            time += fEventTime;
        }

        if (QueryDataManager.gbAtkResultData.resisteffect != 0)
        {
            Invoke("ShowResisterEffect", time);
            time += fEventTime;
        }

        if (QueryDataManager.gbAtkResultData.weathereffect != 0)
        {
            Invoke("ShowWeatherEffect", time);
            time += fEventTime;
        }

        if (time == 0f)
            time = 0.5f;
        else
            time += 0.5f;

        GreatBattleWepInfo gbWepInfo = DataManager.GetGBWepInfo(QueryDataManager.gbWeaponData.greatItemType, QueryDataManager.gbWeaponData.greatItemStatus);

        Transform[] lisTrf = gbAttackObj.GetComponentsInChildren<Transform>();

        // Both weapon anchors in the attack scene get the equipped weapon's icon.
        foreach (Transform trf in lisTrf) {
            if (trf.name.Equals("GB_Wep_Anchor") || trf.name.Equals("GB_Wep_Anchor2")) {
                LoadAB.Instance.LoadGBItemIcon(gbWepInfo, trf.gameObject);
            }
        }

        Invoke("AttackEnd", time);
    }

    /// <summary>
    /// The four effect popups differ only in prefab and value. Each writes its effect value between
    /// two shared text fragments into every label named EffLabel.
    /// </summary>
    void ShowAddAttackEffect()
    {
        AudioController.PlayEx(SoundNameExtern.combo);
        GameObject obj = Extensions.AddChildToParentTypeNGUI("Prefabs/GB_Action/GB_Combo_Action", PopUpSeq.seq_3);

        UILabel[] lbls = obj.GetComponentsInChildren<UILabel>();

        foreach (UILabel lbl in lbls)
        {
            if (lbl.name.Equals("EffLabel"))
            {
                lbl.GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_254) + QueryDataManager.gbAtkResultData.addattackeffect + EtcTextManager.GetEtcText(InfoText.LABEL_255);
            }
        }
    }

    void ShowEventEffect()
    {
        AudioController.PlayEx(SoundNameExtern.combo);
        GameObject obj = Extensions.AddChildToParentTypeNGUI("Prefabs/GB_Action/GB_Fever_Action", PopUpSeq.seq_3);

        UILabel[] lbls = obj.GetComponentsInChildren<UILabel>();

        foreach (UILabel lbl in lbls)
        {
            if (lbl.name.Equals("EffLabel"))
            {
                lbl.GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_254) + QueryDataManager.gbAtkResultData.eventeffect + EtcTextManager.GetEtcText(InfoText.LABEL_255);
            }
        }
    }

    void ShowResisterEffect()
    {
        AudioController.PlayEx(SoundNameExtern.combo);
        GameObject obj = Extensions.AddChildToParentTypeNGUI("Prefabs/GB_Action/GB_Weakness_Action", PopUpSeq.seq_3);

        UILabel[] lbls = obj.GetComponentsInChildren<UILabel>();

        foreach (UILabel lbl in lbls)
        {
            if (lbl.name.Equals("EffLabel"))
            {
                lbl.GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_254) + QueryDataManager.gbAtkResultData.resisteffect + EtcTextManager.GetEtcText(InfoText.LABEL_255);
            }
        }
    }

    void ShowWeatherEffect()
    {
        AudioController.PlayEx(SoundNameExtern.combo);
        GameObject obj = Extensions.AddChildToParentTypeNGUI("Prefabs/GB_Action/GB_Weather_Action", PopUpSeq.seq_3);

        UILabel[] lbls = obj.GetComponentsInChildren<UILabel>();

        foreach (UILabel lbl in lbls)
        {
            if (lbl.name.Equals("EffLabel"))
            {
                lbl.GetComponent<UILabel>().text = EtcTextManager.GetEtcText(InfoText.LABEL_254) + QueryDataManager.gbAtkResultData.weathereffect + EtcTextManager.GetEtcText(InfoText.LABEL_255);
            }
        }
    }

    /// <summary>
    /// Removes the attack scene, plays the skill hit and its particle prefab, and schedules the
    /// impact sounds. SkillEnd is scheduled after a number of seconds equal to the animation speed
    /// just set, so the delay is 1 second.
    /// </summary>
    void AttackEnd()
    {
        DestroyObject(gbAttackObj);

        skillHitAni["GB_SkillHit"].speed = 1f;
        skillHitAni.Play();
        Invoke("SkillEnd", skillHitAni["GB_SkillHit"].speed);

        skillHitObj = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleEff/SkillHitEff01", PopUpSeq.seq_3);
        AudioController.PlayEx(SoundNameExtern.skill2);

        EffectSoundPlayCounter = 0;
        SkillSoundTime.ForEach(obj =>
        {
            Invoke("EffectSoundPlay", obj);
        });
    }

    #region Ani Sound Event Call
    /// <summary>
    /// Plays the next sound in the sequence and wraps the index after the last one. If there are
    /// more SkillSoundTime entries than sounds, the order starts again.
    /// </summary>
    void EffectSoundPlay()
    {
        AudioController.PlayEx(playSkillSoundSeq[EffectSoundPlayCounter]);
        EffectSoundPlayCounter++;

        if (EffectSoundPlayCounter >= playSkillSoundSeq.Length)
        {
            EffectSoundPlayCounter = 0;
        }
    }
    #endregion

    /// <summary>
    /// Replaces the hit effect with a floating damage number under the monster. It refreshes the
    /// ticket count and HP display, and starts the camera's return 1 second later.
    /// </summary>
    void SkillEnd()
    {
        Destroy(skillHitObj);

        gbDamageObj = Extensions.AddChildToParentTypeNGUI("Prefabs/CommUI/AngelDmgAction", UIElementDic["Anchor_MonDMG"]);

        gbTicket.UpdateTicketUI();
		UpdateAttackData();

        Transform[] lisTrf = gbDamageObj.GetComponentsInChildren<Transform>();

        foreach (Transform trf in lisTrf) {
            if (trf.name.Equals("DmgNumber")) {
                trf.gameObject.GetComponent<UILabel>().text = nCurrentDamage.ToString();
            }
        }

        Invoke("DamageEnd", 1f);
    }

    /// <summary>
    /// The far tween starts from the camera's current position, so it returns from wherever the
    /// near tween left it.
    /// </summary>
    void DamageEnd()
    {
        goNearTween.tweenGroup = 0;
        goFarTween.tweenGroup = 1;

        goFarTween.enabled = true;
        goFarTween.Reset();
        goFarTween.ResetTime();

        Vector3 from = UIElementDic["3D_Camera"].transform.localPosition;

        goFarTween.from = from;

        Invoke("FarCameraEnd", 0.7f);
    }

    /// <summary>
    /// Shows at most one reward, the first nonzero one in the order gold, stamina, soul, crafting
    /// stuff, item. Other rewards from the same attack are not shown. EndReward follows after 1.5
    /// seconds.
    /// </summary>
    void FarCameraEnd()
    {                
        goFarTween.enabled = false;

        if (getGoldCnt != 0)
        {
            ShowAttackReward(GBAttackReward.GOLD);
        }
        else if (getStaCnt != 0)
        {
            ShowAttackReward(GBAttackReward.STMINA);
        }
        else if (getSoulCnt != 0)
        {
            ShowAttackReward(GBAttackReward.SOUL);
        }
        else if (getStuffCnt != 0)
        {
            ShowAttackReward(GBAttackReward.STUFF);
        }
        else if ((itemIdx != 0 && itemIdx != -1))
        {
            ShowAttackReward(GBAttackReward.ITEM);
        }

        Invoke("EndReward", 1.5f);
    }

    /// <summary>
    /// Shows one reward popup and replaces any popup already shown. Item rewards use a shared
    /// reward popup that is given EndReward as its callback and returns early. The other kinds
    /// spawn a prefab under Angel_Base and fill its labels by name. Crafting stuff plays no sound.
    /// </summary>
    void ShowAttackReward(GBAttackReward rewardType)
    {
        if (rewardObj != null)
            DestroyImmediate(rewardObj);

        string prefabPath = null;

        switch (rewardType)
        {
            case GBAttackReward.SOUL:
                prefabPath = "Prefabs/ExploreUI/Explore_GainSoul";
                AudioController.PlayEx(SoundNameExtern.get_item_b);
                break;
            case GBAttackReward.STMINA:
                prefabPath = "Prefabs/ExploreUI/Explore_GainSta";
                AudioController.PlayEx(SoundNameExtern.get_item_b);
                break;
            case GBAttackReward.GOLD:
                prefabPath = "Prefabs/pops/GB_GainGold";
                AudioController.PlayEx(SoundNameExtern.get_item_a);
                break;
            case GBAttackReward.STUFF:
                prefabPath = "Prefabs/pops/GB_GainCraftingPT";
                break;
            case GBAttackReward.ITEM:
                rewardObj = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/RewardPopUpB", PopUpSeq.seq_2, true);
                CommmonItem cItem = new CommmonItem();
                cItem.SetCommmonItem(ItemTypeIdx.GameItem, itemIdx, itemCnt);

                rewardObj.GetComponent<MsgPop>().MakeRewardPop(cItem, null, 1.5f, EndReward, 1f); 
                AudioController.PlayEx(SoundNameExtern.get_item_b);
                return;
        }

        rewardObj = Extensions.AddChildToParentTypeNGUI(prefabPath, UIElementDic["Angel_Base"]);

        UILabel[] uilabels = rewardObj.GetComponentsInChildren<UILabel>();

        foreach (UILabel lbl in uilabels)
        {
            if (lbl.name.Equals("Gold_Label"))
                lbl.text = getGoldCnt.ToString();
            else if (lbl.name.Equals("Soul_Label"))
                lbl.text = string.Format("{0} {1}", getSoulCnt, EtcTextManager.GetEtcText(InfoText.LABEL_REFILL));
            else if (lbl.name.Equals("Sta_Label"))
                lbl.text = string.Format("{0} {1}", getStaCnt, EtcTextManager.GetEtcText(InfoText.LABEL_REFILL));
            else if (lbl.name.Equals("Stuff_Label"))
                lbl.text = getStuffCnt.ToString();
        }
    }

    /// <summary>
    /// Removes the reward popup. If the attack earned tickets (more than 0 and no more than the
    /// max), it opens the ticket popup with a full slider and lets Update drain it. Otherwise it
    /// ends the attack at once.
    /// </summary>
    void EndReward()
    {                
        if (rewardObj != null)
            DestroyImmediate(rewardObj);

        if (QueryDataManager.gbRewardInfo.getTicketCnt != 0 && QueryDataManager.gbRewardInfo.getTicketCnt <= QueryDataManager.gbRewardInfo.maxTicketCnt)
        {
            ticketObject = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_GainTicket", PopUpSeq.seq_2, true);
            AudioController.PlayEx(SoundNameExtern.weapon_making3);
            Transform[] lisTrf = ticketObject.GetComponentsInChildren<Transform>();

            foreach (Transform trf in lisTrf) {
                if (trf.name.Equals("MenuOutBackGround")) {
                    // The popup's dark background is hooked to BtnRunAction; during an attack that
                    // is the one input that can end the sequence early.
                    UIEventListener.Get(trf.gameObject).onPress += this.BtnRunAction;
                } else if (trf.name.Equals("TicketText")) {
                    // The label shows the gained share as a percent, for example 3 of 10 → 30%.
                    // Update uses the same ratio as the slider's stop point.
                    float per = (float)QueryDataManager.gbRewardInfo.getTicketCnt / (float)QueryDataManager.gbRewardInfo.maxTicketCnt;
                    trf.GetComponent<UILabel>().text = (per * 100f).ToString() + "%";
                }
            }
            // Find returns null when the popup has no Ticket_Slider child.
            ticketSlider = lisTrf.ToList().Find(obj => obj.name.Equals("Ticket_Slider")).GetComponent<UISlider>();
            ticketSlider.sliderValue = 1f;
        }
        else 
        {
            AttackProcessEnd();
        }
        
    }

    /// <summary>
    /// Ends the attack sequence. It removes the ticket popup, clears the flag and plays the Atk
    /// animation backwards from its end to undo the forward play from AttackResult. With tickets
    /// left and the monster alive, it offers the rebattle popup. With the monster at 0 HP, it goes
    /// back to the raid scene.
    /// </summary>
    void AttackProcessEnd()
    {
        Destroy(ticketObject);
        bAttackProcess = false;
        
                
        gbBaseAni["Atk"].speed = -1f;
        gbBaseAni["Atk"].time = gbBaseAni["Atk"].length;
        gbBaseAni.Play("Atk");


        // With no tickets of either kind left, a placement check runs with onFiveRockReward as its
        // reward handler.
        if (QueryDataManager.gbAtkBaseData.remainTicketCnt == 0 && QueryDataManager.gbAtkBaseData.joinTicketCnt == 0)
        {
            FiveRocksPlaceMentManager.Instance.CheckPlaceMent(FiveRockPlaceMentTag.EnterGreateBattle, new FiveRocksPlaceMentManager.EventHandler(onFiveRockReward));
        }


        // The rebattle popup is only built when none exists. Its tagged children are merged into
        // the button and element maps by name, replacing older entries with the same name.
        if (QueryDataManager.gbAtkBaseData.remainTicketCnt >= 1 && rebattlePop == null && QueryDataManager.gbAtkRefreshData.remainHP > 0)
        {
            rebattlePop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/GB_Rebattle", PopUpSeq.seq_2);
            AudioController.PlayEx(SoundNameExtern.signal_return);
            Transform[] lisTrf0 = rebattlePop.GetComponentsInChildren<Transform>();

            foreach (Transform trf0 in lisTrf0) {
                if (trf0.gameObject.CompareTag("bt_element")) {
                    // 재도전 버튼 리스트 추가
                    if (BtnObj.ContainsKey(trf0.name)) {
                        BtnObj[trf0.name] = trf0.gameObject;
                    } else {
                        BtnObj.Add(trf0.name, trf0.gameObject);
                    }
                    UIEventListener.Get(trf0.gameObject).onPress += this.BtnRunAction;
                } else if (trf0.gameObject.CompareTag("element")) {
                    // The text label shows the next follow-up bonus from the last attack result
                    // through a format string.
                    if (trf0.name.Contains("TextValue")) {
                        UILabel addPercentLabel = trf0.gameObject.GetComponent<UILabel>();
                        string labelStr = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_GREATE_BATTLE_INFO), QueryDataManager.gbAtkResultData.nextaddattack);
                        addPercentLabel.text = labelStr;
                    } else if (UIElementDic.ContainsKey(trf0.name)) {
                        UIElementDic[trf0.name] = trf0.gameObject;
                    } else {
                        UIElementDic.Add(trf0.name, trf0.gameObject);
                    }
                }
            }
        }
        else if (QueryDataManager.gbAtkRefreshData.remainHP <= 0)
        {
            // 보스를 처치 하였다면
			GreatBattleReceiver.Instance.MsgAllClear();
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.GREATBATTLE_SCENE);
        }
    }

    /// <summary>
    /// Server reply to the attack. It stores damage and reward counts, starts the forward Atk
    /// animation and the camera sequence, and sets the follow-up window. In the client-only server
    /// mode, fixed values are used and the reply is not read.
    /// </summary>
    void AttackResult(JSONNode RevData)
    {        
        bAttackProcess = true;
        AudioController.PlayEx(SoundNameExtern.monster_finish);
        
        if (DevSetting.serverType == ServerType.CLIENT_ONNY)
		{
			nCurrentDamage = 100;

			itemIdx = 9001;
			itemCnt = 2;

			getGoldCnt = 500;
			getStaCnt = 20;
			getStuffCnt = 100;
			getSoulCnt = 20;

			QueryDataManager.gbRewardInfo.getTicketCnt = 10;
			QueryDataManager.gbRewardInfo.maxTicketCnt = 10;
		}
		else 
		{
			nCurrentDamage = RevData["data"]["damage"].AsInt;

			itemIdx = RevData["data"]["itemidx"].AsInt;
			itemCnt = RevData["data"]["itemcnt"].AsInt;

			getGoldCnt = RevData["data"]["getgoldcnt"].AsInt;
			getStaCnt = RevData["data"]["getstacnt"].AsInt;
			getStuffCnt = RevData["data"]["getstuffcnt"].AsInt;
			getSoulCnt = RevData["data"]["getsoulcnt"].AsInt;

			QueryDataManager.gbRewardInfo.getTicketCnt = RevData["data"]["getticketcnt"].AsInt;
			QueryDataManager.gbRewardInfo.maxTicketCnt = RevData["data"]["maxticketcnt"].AsInt;
		}

        gbBaseAni["Atk"].speed = 1f;
        gbBaseAni.Play();

        // The third attack in a chain clears the window and resets the count, so the next attack
        // starts a new chain. Earlier attacks open a window of addAttackTime for the next one.
        if (nAddAtkCnt >= 3)
        {
            addAtkTimeChecker.SetTimeChecker(0, null);      // 추가공격 시간제거
            nAddAtkCnt = 1;
            if (DevSetting.isONDebug)
                Debug.Log("-------- Reset Attack Cnt : " + nAddAtkCnt + " -----------------");
        }
        else
        {
            addAtkTimeChecker.SetTimeChecker(QueryDataManager.gbAtkData.addAttackTime, null);
        }

        DisappearEnd();
    }
}
