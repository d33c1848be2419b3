/*
 * Plays back a battle whose outcome is already computed, stepping through the entries of
 * QueryDataManager.monBattleSceneData.MonBattleLogList one by one. Start builds the UI, loads the
 * character, monster and weapons, and queues pre-battle effects in PreBattleList; NextPreBattleRun
 * plays that queue and then hands control to SetBattleSequence. SetBattleSequence reads the head
 * log entry and dispatches on attacker and WarDirectState to a skill-eye, 2D, 3D or monster-attack
 * presentation. Their OnExit or Invoke callbacks either move the same entry to its next state or
 * remove it, and then call SetBattleSequence again. When the list is empty, BattleEnd and
 * MoveResult finish the battle and request the next scene once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

public class MonBattleManager : MonoBehaviour
{
    /// <summary>
    /// Seconds the monster's WaitTimeAndCallFunction waits after its attack animation starts before
    /// MonAttackExit shows the damage number.
    /// </summary>
    public float MonAttTime = 0.45f;//몬스터 공격 딜레이시간

    /// <summary>
    /// Delay before SetSkillEyeDirect plays the skill sound through Invoke.
    /// </summary>
    public float PlaySkillEyeSoundTime = 1.35f;

    /// <summary>
    /// Seconds ActionBnouseWeapon2DAction waits before it calls SetBattleSequence again, which then
    /// plays the same log entry in its 3D state.
    /// </summary>
    public float Action2DPlayTime = 1.5f;//2디 액션 플레이 시간
    /// <summary>
    /// Same delay for the 2D skill clip in ActionSkill2DAction before the entry moves on to its 3D
    /// skill state.
    /// </summary>
    public float Action2DSkillPlayTime = 2f;//2디 액션 플레이 시간

    /// <summary>
    /// Also sets the length of NorCamPlayList, which Start fills with 0..NormalCamCount-1, and the
    /// point at which Action3DDirect wraps NormalCamPlayCounter.
    /// </summary>
    public int NormalCamCount = 10;//3d 액션 랜덤으로 재생 될 카메라 숫자

    /// <summary>
    /// Every voice and line entry loaded for the current character; ShuffSayText and SetBattleText
    /// filter it by GroupIdx.
    /// </summary>
    List<SayAndSndData> SayAndSndDataList = new List<SayAndSndData>();

    /// <summary>
    /// Index into NorCamPlayList of the next camera preset to play.
    /// </summary>
    int NormalCamPlayCounter = 0;//3d 랜덤 재생 카운터.
    /// <summary>
    /// Shuffled order of camera presets, so each preset plays once per cycle before any repeats.
    /// With NormalCamCount 10, the ten values 0..9 are used once each and then reshuffled.
    /// </summary>
    List<int> NorCamPlayList = new List<int>();//3d 랜덤 재생 리스트
    /// <summary>
    /// Position in Run2DActionList of the next 2D clip; Set2DActionDirect resets it to 0.
    /// </summary>
    int Run2DActionShowCounter = 0;//2d 액션 플레이 카운터
    /// <summary>
    /// Shuffled clip numbers 1 to 5 that pick which 2D weapon-action prefab plays next.
    /// </summary>
    List<int> Run2DActionList = new List<int>();//2d 액션 리스트

    /// <summary>
    /// Keyed by WeaponInfo.uniq_idx, so a weapon used by several log entries is loaded once;
    /// objects stay hidden until Action3DDirect attaches one to a hand.
    /// </summary>
    private Dictionary<int, UseWepInfo> PlayerWeaponOneDic = new Dictionary<int, UseWepInfo>();//uniq, 무기
    /// <summary>
    /// Holds only weapons whose battleAnchor_2 is not the string "null", and uses the same keys as
    /// PlayerWeaponOneDic.
    /// </summary>
    private Dictionary<int, UseWepInfo> PlayerWeaponTwoDic = new Dictionary<int, UseWepInfo>();//uniq, 무기
    /// <summary>
    /// Every GameObject tagged "element", keyed by object name; later code indexes it by fixed
    /// names and would throw KeyNotFoundException if a name were missing.
    /// </summary>
    private Dictionary<string, GameObject> UIElementDic = new Dictionary<string, GameObject>();

    /// <summary>
    /// The 2D action clip currently on screen; it is destroyed before a new one loads and when a 3D
    /// step starts.
    /// </summary>
    GameObject Action2D;
    GameObject Monster;

    UISlider MonHpSliderBarAni;
    UISlider MonHpSliderBar;

    UILabel MonHpLabel;
    UILabel MonHpMaxLabel;//몬스터 체력


    /// <summary>
    /// Tween on the monster's lagging "Ani" slider, disabled after setup until a damage update with
    /// isPlayTween sets its from and to.
    /// </summary>
    TweenSlider MonHpTween;//스르르 미는거,
    /// <summary>
    /// Tween on the player's lagging slider, used when HP falls.
    /// </summary>
    TweenSlider PlayerHpTween;//스르르 미는거, 
    /// <summary>
    /// Tween on the player's main slider, used when HP rises.
    /// </summary>
    TweenSlider PlayerHpBasicTween;//스르르 미는거, 

    UISlider PlayerHpSliderBar;

    UILabel PlayerHpLabel;
    UILabel PlayerHpMaxLabel;

    /// <summary>
    /// The lagging player HP bar that the tweens animate; it trails the main bar when HP drops.
    /// </summary>
    UISlider TweenPlayerHpSliderBar;


    /// <summary>
    /// Last HP value sent to UiSetPlayerHp, compared with OldPlayerCurHp to choose between the heal
    /// and damage display.
    /// </summary>
    int PlayerCurHp;

    int OldPlayerCurHp;

    /// <summary>
    /// Black overlay added when the player skips; it is only created, never read again here.
    /// </summary>
    GameObject SkipEffect;

    /// <summary>
    /// Set once the combo weapon icons have been built, so repeated combo steps don't add them
    /// again.
    /// </summary>
    bool isShowWepIcon = false;

    /// <summary>
    /// Queue of pre-battle effect objects that NextPreBattleRun plays front to back. Each is
    /// created inactive, and its DestoryParentGameObject OnExit starts the next.
    /// </summary>
    List<GameObject> PreBattleList = new List<GameObject>();

    #region 3DActionvalue
    /// <summary>
    /// Four impact sounds that EffectSoundPlay plays in turn during a 3D skill hit, wrapping back
    /// to the first after the last.
    /// </summary>
    string[] playSkillSoundSeq = {
                                 SoundNameExtern.attack_swordimpact, 
                                 SoundNameExtern.attack_swordimpact, 
                                 SoundNameExtern.attack_gunimpact,
                                 SoundNameExtern.attack_swordimpact 
                                };
                                

    /// <summary>
    /// Each value schedules one EffectSoundPlay call, that many seconds after the skill hit effect
    /// appears.
    /// </summary>
    public List<float> SkillSoundTime = new List<float>();//스킬 사운드 재생 시간

    /// <summary>
    /// BATTLE_NORMAL lines, shuffled and used in order by SetBattleText; it is reshuffled once all
    /// have been used.
    /// </summary>
    List<SayAndSndData> NormalSayList = new List<SayAndSndData>();
    /// <summary>
    /// BATTLE_SKILL lines, handled the same way as NormalSayList.
    /// </summary>
    List<SayAndSndData> SkillSayList = new List<SayAndSndData>();

    GameObject PlayerChar;//캐릭터
    GameObject Player_Cam;//플레이어 카메라
    GameObject PlayerWeapon_1;//플레이어 무기
    GameObject PlayerWeapon_2;//플레이어 무기
    Transform PlayerHand_1;//플레이어 무기
    Transform PlayerHand_2;//플레이어 무기

    GameObject MonDieEffect;
    /// <summary>
    /// 행위 에니메이션
    /// </summary>
    GameObject PlayerSkill;//스킬
    UILabel BattleSayLabel;//필살기 문구
    GameObject PlayerAttackEffect;//히트 이팩트 (화살 같은거)
    GameObject PlayerSkillAttackEffect;//필살기 이펙트

    /// <summary>
    /// Becomes true on the first SetBattleSequence call that finds a log entry; before that, Update
    /// ignores clicks so pre-battle effects can't be skipped.
    /// </summary>
    bool isRunBattleSequence = false;

    /// <summary>
    /// Set after one skip so further clicks do nothing.
    /// </summary>
    bool isSkipPlay = false;
    /// <summary>
    /// Overlay created for each 2D weakness action and destroyed at the start of the next
    /// SetBattleSequence.
    /// </summary>
    GameObject WeaknessAction;

    /// <summary>
    /// When true, the next player entry first sets the player bar to its startuserhp without a
    /// tween. It is set before the first entry, after each monster attack and after a skip.
    /// </summary>
    bool isinitPlayerHp = false;//처음 hp 설정
    #endregion

    /// <summary>
    /// Index into playSkillSoundSeq, set to 0 before each skill hit schedules its sounds.
    /// </summary>
    int EffectSoundPlayCounter = 0;

    #region  Player Attack
    GameObject PlayerAttackNumber;
    GameObject PlayerAttackAdd_1;
    GameObject PlayerAttackAdd_2;
    GameObject PlayerAttackAdd_3;

    /// <summary>
    /// Log entry being presented. Callbacks reload it from the head of MonBattleLogList instead of
    /// trusting this field, because the skip in Update can change the list at any time.
    /// </summary>
    MonBattleLog curlog;

    GameObject PlayerHeal;//플레이어 힐
    #endregion

    #region  Player Attack
    GameObject MonAttackEffect;

    GameObject MonAttackAdd_1_Effect;
    GameObject MonAttackAdd_2_Effect;
    GameObject MonAttackAdd_3_Effect;
    GameObject MonAttackNumber;

    /// <summary>
    /// Next position in SkillSayList; wraps to 0 with a reshuffle.
    /// </summary>
    int skillSayCounter = 0;
    int NormalSayCounter = 0;

    #endregion

    /// <summary>
    /// Builds the whole scene and queues the pre-battle effects. The sequence is started by
    /// SetPreBattle, through NextPreBattleRun, while Start is still running, so any state the
    /// callbacks read has to be ready before SetPreBattle. The score report comes last.
    /// </summary>
    void Start()
    {

        Extensions.SetScreenAndAudioController();

        // If the scene was opened with no current scene, test data is registered so it can still
        // run alone.
        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.NONE)
        {
            SceneManager.SetCurrentScene(SCENE_INFO.MON_BATTLE_PLAY, null);
            SceneManager.SetData(SCENE_INFO.MON_BATTLE_PLAY, "testData");
        }

        DataManager.LoadSayAndSndData(ref SayAndSndDataList, QueryDataManager.monBattleSceneData.charinfo.index, false);

        // Must run before every step that reads UIElementDic, because the dictionary is empty
        // until this fills it.
        GetUIElementList();

        UISetMonster();
        UiSetPlayerHp();

        SetMonsterSprite();

        // Weapons have to be loaded and hidden before any log entry reaches Action3DDirect, which
        // looks them up by uniq_idx.
        LoadPlayerWeaponAll();//플레이어 모든 무기 로드
        PlayerChar = LoadAB.Instance.LoadBattle3DChar(QueryDataManager.monBattleSceneData.charinfo.prefabs_3d, UIElementDic["PlayerChar"]);

        UIElementDic["IsPoisonEff"].SetActive(false);
        SetPreBattle();

        SetStateUI();

        Set2DActionDirect();

        if (DevSetting.isONDebug)
        {
            if (QueryDataManager.monBattleSceneData.resultData.result == BattleResult.Win)
            {
                Debug.Log("플레이어 승!!");
            }
            else
            {
                Debug.Log("몬스터  승!!");
            }
        }

        // Camera order is reset and reshuffled for each battle.
        NormalCamPlayCounter = 0;

        for (int i = 0; i < NormalCamCount; i++)
        {
            NorCamPlayList.Add(i);
        }

        NorCamPlayList.ShuffleList<int>();

        ShuffSayText();

        // Score is mon_lv * 1000, plus the highest useratk in the log, plus 1000 for the two
        // Arousal types or 5000 for the two Transcendence types. Example: level 12, highest hit
        // 3400 and an Arousal monster give 12000 + 3400 + 1000 = 16400.
        int bonusScore = 0;

        if (QueryDataManager.monBattleSceneData.MonData.monType == MonsterType.Arousal_Human ||
            QueryDataManager.monBattleSceneData.MonData.monType == MonsterType.ArousalBeast)
        {
            bonusScore = 1000;
        }
        else if (QueryDataManager.monBattleSceneData.MonData.monType == MonsterType.Transcendence_Human ||
            QueryDataManager.monBattleSceneData.MonData.monType == MonsterType.Transcendence_Beast)
        {
            bonusScore = 5000;
        }

        int monLvScore = QueryDataManager.monBattleSceneData.mon_lv * 1000;
        int userMaxAtk = 0;

        // The log list is read here before any entries are removed, so every player attack counts
        // toward the maximum.
        foreach (MonBattleLog battleLog in QueryDataManager.monBattleSceneData.MonBattleLogList)
        {
            if (battleLog.useratk > userMaxAtk)
            {
                userMaxAtk = battleLog.useratk;
            }
        }

        int totalScore = monLvScore + userMaxAtk + bonusScore;

        if (DevSetting.isONDebug)
        {
            Debug.Log("monLvScore: " + monLvScore + "   userMaxAtk: " + userMaxAtk + "   totalScore: " + totalScore);
        }

        LeadBoardWithAchievements.Instance.ReportScoreBoard(LeadBoardType.personal, totalScore);
    }

    /// <summary>
    /// Invoke target that shows the poison effect on the monster.
    /// </summary>
    void OnPosionEffect()
    {
        UIElementDic["IsPoisonEff"].SetActive(true);
    }

    /// <summary>
    /// Dims the poison and soul icons to 0.4 alpha when that state is off. When the poison capsule
    /// was thrown in this battle, the poison effect appears 0.7 s later through Invoke; otherwise
    /// it appears at once.
    /// </summary>
    void SetStateUI()
    {
        if (QueryDataManager.monBattleSceneData.isMonPoison == false)
        {
            UIElementDic["IsPoison"].GetComponent<UISprite>().alpha = 0.4f;
        }
        else
        {
            if (QueryDataManager.monBattleSceneData.isnowthrowposioncapsule == true)
            {
                Invoke("OnPosionEffect", 0.7f);
            }
            else
            {
                OnPosionEffect();
            }
        }

        if (QueryDataManager.monBattleSceneData.isMonSoulPowerUsed == false)
        {
            UIElementDic["IsSoul"].GetComponent<UISprite>().alpha = 0.4f;
        }
    }

    /// <summary>
    /// Loads a 3D model for each distinct player weapon in the log and parents it under the scene
    /// object "PlayerChar". Models start inactive; Action3DDirect moves them to hand anchors.
    /// Monster entries are skipped, and a repeated uniq_idx is loaded only once.
    /// </summary>
    void LoadPlayerWeaponAll()
    {
        var Parent = GameObject.Find("PlayerChar");

        QueryDataManager.monBattleSceneData.MonBattleLogList.ForEach((curlog) =>
        {
            if (curlog.Attacker == BattleAttacker.player && !PlayerWeaponOneDic.ContainsKey(curlog.WeaponInfo.uniq_idx))
            {
                UseWepInfo findUseWep = new UseWepInfo();
                findUseWep.Wep3DObj = LoadAB.Instance.LoadBattleWeapon(curlog.WeaponInfo, curlog.WeaponInfo.Wep3DName, Parent, curlog.weplv, curlog.islegend);
                findUseWep.Wep3DObj.SetWeaponLegendry(curlog.WeaponInfo, curlog.islegend, false);
                findUseWep.Wep3DObj.SetActive(false);
                findUseWep.Wep_Lv = curlog.weplv;
                findUseWep.isLegendy = curlog.islegend;

                PlayerWeaponOneDic.Add(curlog.WeaponInfo.uniq_idx, findUseWep);

                // A second model is loaded only for weapons with a second battle anchor; the
                // literal string "null" marks that there is none.
                if (!curlog.WeaponInfo.battleAnchor_2.Equals("null"))
                {
                    UseWepInfo findUseWep2 = new UseWepInfo();
                    findUseWep2.Wep3DObj = LoadAB.Instance.LoadBattleWeapon(curlog.WeaponInfo, curlog.WeaponInfo.Wep3DName_2, Parent, curlog.weplv, curlog.islegend);
                    // The final true argument here, against false for the first model, tells
                    // SetWeaponLegendry this is the second model.
                    findUseWep2.Wep3DObj.SetWeaponLegendry(curlog.WeaponInfo, curlog.islegend, true);
                    findUseWep2.Wep3DObj.SetActive(false);

                    PlayerWeaponTwoDic.Add(curlog.WeaponInfo.uniq_idx, findUseWep2);
                }
            }
        });
    }

    /// <summary>
    /// Refills Run2DActionList with 1..5 in random order and restarts its counter; it is called
    /// from Start and whenever all five clips have been shown.
    /// </summary>
    void Set2DActionDirect()
    {
        Run2DActionShowCounter = 0;
        Run2DActionList.Clear();

        for (int i = 0; i < 5; i++)
        {
            Run2DActionList.Add(i + 1);
        }

        Run2DActionList.ShuffleList<int>();
    }

    /// <summary>
    /// Maps the character's charinfo.index to the number used in 2D resource names: 20000 gives 1,
    /// 30000 gives 2, and so on in steps of 10000 up to 140000, which gives 13. Any other index
    /// returns 0.
    /// </summary>
    int GetCharNumber()
    {
        int charSec = 0;

        if (QueryDataManager.monBattleSceneData.charinfo.index == 20000)
            charSec = 1;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 30000)
            charSec = 2;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 40000)
            charSec = 3;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 50000)
            charSec = 4;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 60000)
            charSec = 5;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 70000)
            charSec = 6;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 80000)
            charSec = 7;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 90000)
            charSec = 8;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 100000)
            charSec = 9;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 110000)
            charSec = 10;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 120000)
            charSec = 11;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 130000)
            charSec = 12;
        else if (QueryDataManager.monBattleSceneData.charinfo.index == 140000)
            charSec = 13;

        return charSec;
    }


    /// <summary>
    /// Loads the character's 2D skill clip under the popup root for PopUpSeq.seq_2. For character
    /// number 3 the name is "Chr03SkillAni".
    /// </summary>
    void Load2DActionSkillDirect()
    {
        int charSeq = GetCharNumber();

        string ActionResource = string.Format("Chr0{0}SkillAni", charSeq);

        Action2D = LoadAB.Instance.LoadBattle2DAction(ActionResource, Extensions.GetPopUpGameObject(PopUpSeq.seq_2));
    }

    /// <summary>
    /// Loads a 2D weapon-action clip under Anchor2DAct. Character 3 with clip 2 loads
    /// "Chr03_act02".
    /// </summary>
    void Load2DActionDirect(int playnum)
    {
        int charSeq = GetCharNumber();

        string ActionResource = string.Format("Chr0{0}_act0{1}", charSeq, playnum);

        Action2D = LoadAB.Instance.LoadBattle2DAction(ActionResource, UIElementDic["Anchor2DAct"]);
    }

    /// <summary>
    /// The monster starts in its battle idle state, with IdleStateChange set to true.
    /// </summary>
    void SetMonsterSprite()
    {
        //몬스터 리소스 로딩
        Monster = LoadAB.Instance.LoadBattleMonster(QueryDataManager.monBattleSceneData.MonData.battleReady_prefabs, UIElementDic["MonAnchor"]);
        Monster.GetComponent<SetMonsterValue>().state = MonAniState.Idle_battle;
        Monster.GetComponent<SetMonsterValue>().IdleStateChange = true;
    }


    /// <summary>
    /// Adds the HP bar prefab for the monster's tier: normal beast, human and scenario monsters get
    /// HPA, the Arousal types HPB and the Transcendence types HPC. It then finds the bar's labels
    /// and sliders by child name and fills them from monstarthp and max_mon_hp.
    /// </summary>
    void UISetMonster()
    {
        string MonHpResource = null;

        GameObject MonHpAnchor = UIElementDic["MonsterHpAnchor"];
        MonsterData curMonData = QueryDataManager.monBattleSceneData.MonData;
        var curMonsterBase = QueryDataManager.monBattleSceneData;
        //몬스터 체력 리소스 로딩
        if (curMonData.monType == MonsterType.Normal_Beast ||
            curMonData.monType == MonsterType.Normal_Human ||
            curMonData.monType == MonsterType.ScenarioMob)
        {
            MonHpResource = "Prefabs/UI_PreBattle/MonsterHPA";
        }

        if (curMonData.monType == MonsterType.Arousal_Human ||
            curMonData.monType == MonsterType.ArousalBeast)
        {
            MonHpResource = "Prefabs/UI_PreBattle/MonsterHPB";
        }

        if (curMonData.monType == MonsterType.Transcendence_Human ||
            curMonData.monType == MonsterType.Transcendence_Beast)
        {
            MonHpResource = "Prefabs/UI_PreBattle/MonsterHPC";
        }

        GameObject MonHpCurObj = Extensions.AddChildToParentTypeNGUI(MonHpResource, MonHpAnchor);

        var transList = MonHpCurObj.GetComponentsInChildren<Transform>();

        foreach (var trans in transList)
        {
            if (trans.name.Equals("Hp_Label"))
            {
                MonHpLabel = trans.GetComponent<UILabel>();
            }
            else if (trans.name.Equals("Hp_LabelMax"))
            {
                MonHpMaxLabel = trans.GetComponent<UILabel>();
            }
            else if (trans.name.Equals("MonsterHP_Slider"))
            {
                MonHpSliderBar = trans.GetComponent<UISlider>();
            }
            else if (trans.name.Equals("MonsterHP_SliderAni"))
            {
                MonHpSliderBarAni = trans.GetComponent<UISlider>();
                MonHpTween = trans.GetComponent<TweenSlider>();

                // Kept off so the lagging bar doesn't move until a damage update starts it.
                MonHpTween.enabled = false;
            }
            else if (trans.name.Equals("LV_Name_Label"))
            {
                trans.GetComponent<UILabel>().text = string.Format("{0} Lv.{1}", curMonData.name, curMonsterBase.mon_lv);
            }
            else if (trans.name.Equals("Back_Black_1") || trans.name.Equals("Back_Black_2"))
            {
                // These two backing children are hidden in every HP bar variant.
                trans.gameObject.SetActive(false);
            }
        }

        SetMonSliderHp(curMonsterBase.monstarthp, curMonsterBase.max_mon_hp);
    }

    /// <summary>
    /// Sets both labels and the main bar from an explicit maximum. For example, 300 of 1200 gives a
    /// slider value of 0.25.
    /// </summary>
    void SetMonSliderHp(int curHp, int MaxHP)
    {
        MonHpLabel.text = string.Format("{0}", curHp);
        MonHpMaxLabel.text = string.Format("/   {0}", MaxHP);

        float curMonHp = (float)curHp;
        float curMonMaxHp = (float)MaxHP;

        MonHpSliderBar.sliderValue = curMonHp / curMonMaxHp;
    }

    /// <summary>
    /// Sets the main bar straight to the new ratio of max_mon_hp. With isPlayTween, the tween on
    /// the "Ani" slider is reset and given the old and new ratios, so the slide between them can be
    /// seen. Without it, only the values are set, as during a skip.
    /// </summary>
    void SetMonSliderHp(int curHp, bool isPlayTween)
    {
        MonHpLabel.text = string.Format("{0}", curHp);

        float curMonHp = (float)curHp;
        float curMonMaxHp = (float)QueryDataManager.monBattleSceneData.max_mon_hp;
        // Read before the main bar changes, so the tween starts from where the bar was.
        float OldValue = MonHpSliderBar.sliderValue;
        float curValue = (float)curMonHp / (float)curMonMaxHp;

        MonHpSliderBar.sliderValue = curValue;

        if (isPlayTween == true)
        {
            MonHpTween.Reset();
            MonHpTween.enabled = true;

            MonHpTween.from = OldValue;
            MonHpTween.to = curValue;
        }

        MonHpSliderBarAni.sliderValue = curValue;
    }

    /// <summary>
    /// Looks up the player HP widgets and fills both labels and the bar from max_play_hp.
    /// PlayerCurHp and OldPlayerCurHp are seeded from cur_play_hp so the first UiSetPlayerHp call
    /// has a value to compare against.
    /// </summary>
    void UiSetPlayerHp()
    {
        PlayerHpSliderBar = UIElementDic["PlayerHP_Slider"].GetComponent<UISlider>();
        PlayerHpLabel = UIElementDic["Player_Hp_Label"].GetComponent<UILabel>();
        PlayerHpMaxLabel = UIElementDic["Player_Hp_LabelMax"].GetComponent<UILabel>();

        TweenPlayerHpSliderBar = UIElementDic["PlayerHP_Slider_Ani"].GetComponent<UISlider>();


        PlayerHpLabel.text = string.Format("{0}", QueryDataManager.monBattleSceneData.max_play_hp);
        PlayerHpMaxLabel.text = string.Format("{0}", QueryDataManager.monBattleSceneData.max_play_hp);

        float Hp = (float)QueryDataManager.monBattleSceneData.max_play_hp;
        float HpMax = (float)QueryDataManager.monBattleSceneData.max_play_hp;

        PlayerHpSliderBar.sliderValue = Hp / HpMax;

        PlayerHpTween = UIElementDic["PlayerHP_Slider_Ani"].GetComponent<TweenSlider>();
        PlayerHpBasicTween = UIElementDic["PlayerHP_Slider"].GetComponent<TweenSlider>();

        OldPlayerCurHp = PlayerCurHp = QueryDataManager.monBattleSceneData.cur_play_hp;

        UIElementDic["PlayerName"].GetComponent<UILabel>().text = QueryDataManager.monBattleSceneData.PlayerName;
    }

    /// <summary>
    /// Shows a new player HP. When HP rises, the lagging bar jumps to the new value and the main
    /// bar tweens up from its old value. When HP falls or stays equal, the main bar jumps down and
    /// the lagging bar tweens down. The bar value is cur_hp / max_play_hp; for example, 450 of 600
    /// gives 0.75.
    /// </summary>
    void UiSetPlayerHp(int cur_hp, bool isPlayTween)
    {
        OldPlayerCurHp = PlayerCurHp;
        PlayerCurHp = cur_hp;

        PlayerHpLabel.text = string.Format("{0}", cur_hp);

        // Taken from the main bar before it changes; both branches use it as the tween's start.
        float OldValue = PlayerHpSliderBar.sliderValue;
        float Hp = (float)cur_hp;
        float HpMax = (float)QueryDataManager.monBattleSceneData.max_play_hp;

        if (PlayerCurHp > OldPlayerCurHp)
        {
            TweenPlayerHpSliderBar.sliderValue = Hp / HpMax;
            PlayerHpSliderBar.sliderValue = PlayerHpSliderBar.sliderValue;
            float curValue = (float)Hp / (float)HpMax;

            if (isPlayTween == true)
            {
                PlayerHpBasicTween.Reset();
                PlayerHpBasicTween.enabled = true;

                PlayerHpBasicTween.from = OldValue;
                PlayerHpBasicTween.to = curValue;
            }

            PlayerHpSliderBar.sliderValue = curValue;
        }
        else
        {
            PlayerHpSliderBar.sliderValue = Hp / HpMax;
            TweenPlayerHpSliderBar.sliderValue = PlayerHpSliderBar.sliderValue;

            float curValue = (float)Hp / (float)HpMax;

            if (isPlayTween == true)
            {
                PlayerHpTween.Reset();
                PlayerHpTween.enabled = true;

                PlayerHpTween.from = OldValue;
                PlayerHpTween.to = curValue;
            }

            TweenPlayerHpSliderBar.sliderValue = curValue;
        }
    }

    /// <summary>
    /// Fills UIElementDic from every object tagged "element"; Dictionary.Add throws if two of them
    /// share a name. This has to run before any code that indexes the dictionary.
    /// </summary>
    void GetUIElementList()
    {
        //태그에 element라는 tag로 가지고 있음.
        GameObject[] objectArray = GameObject.FindGameObjectsWithTag("element");

        objectArray.ToList<GameObject>().ForEach((obj) =>
        {
            UIElementDic.Add(obj.name, obj);
        });
    }

    /// <summary>
    /// A click while the sequence runs skips to the final log entry, but only once and only when at
    /// least two entries remain.
    /// </summary>
    void Update()
    {
        if (isRunBattleSequence && !isSkipPlay)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (QueryDataManager.monBattleSceneData.MonBattleLogList.Count >= 2)
                {
                    // Example with 6 entries: deleteIndex is 5 and prevIndex is 4, so entries 0 to
                    // 4 are removed and only the last one is left. The bars are then set from
                    // entry 4's end values, the state just before that final action.
                    var deleteIndex = QueryDataManager.monBattleSceneData.MonBattleLogList.Count - 1;
                    var prevIndex = QueryDataManager.monBattleSceneData.MonBattleLogList.Count - 2;

                    // A local that hides the curlog field; the field is set again by
                    // SetBattleSequence below.
                    var curlog = QueryDataManager.monBattleSceneData.MonBattleLogList[prevIndex];

                    QueryDataManager.monBattleSceneData.MonBattleLogList.RemoveRange(0, deleteIndex);

                    SetMonSliderHp(curlog.endmonhp, false);
                    UiSetPlayerHp(curlog.enduserhp, false);
                    // Everything the interrupted step may have spawned is destroyed, so no
                    // leftover OnExit callback advances the shortened list.
                    GameObject.DestroyObject(Action2D);
                    GameObject.DestroyObject(PlayerAttackNumber);
                    GameObject.DestroyObject(PlayerAttackAdd_1);
                    GameObject.DestroyObject(PlayerAttackAdd_2);
                    GameObject.DestroyObject(PlayerAttackAdd_3);

                    GameObject.DestroyObject(PlayerHeal);

                    GameObject.DestroyObject(MonAttackEffect);

                    GameObject.DestroyObject(MonAttackAdd_1_Effect);
                    GameObject.DestroyObject(MonAttackAdd_2_Effect);
                    GameObject.DestroyObject(MonAttackAdd_3_Effect);
                    GameObject.DestroyObject(MonAttackNumber);


                    ClearBattleText();

                    // Stops a pending 2D-action delay that would otherwise call SetBattleSequence
                    // a second time.
                    CancelInvoke("SetBattleSequence");

                    // Makes the final entry, if it is a player attack, start from its own
                    // startuserhp.
                    isinitPlayerHp = true;

                    SetBattleSequence();

                    string path = "Prefabs/BattleUI/BlackColorChage";

                    SkipEffect = Extensions.AddChildToParentTypeNGUI(path, PopUpSeq.seq_1);

                    isSkipPlay = true;
                }
            }
        }
    }

    /// <summary>
    /// Queues pre-battle effects in this fixed order: poison capsule, soul power, each combo in
    /// MonBattleComboList order named Combo0, Combo1 and so on, and "BattleStart" last.
    /// NextPreBattleRun tells them apart by these names.
    /// </summary>
    void SetPreBattle()
    {
        GameObject addObject = null;

        if (QueryDataManager.monBattleSceneData.isnowthrowposioncapsule)
        {
            addObject = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/PosionCapsuleEff", UIElementDic["popAnchor"]);
            addObject.name = "PosionCapsuleEff";
            addObject.SetActive(false);
            PreBattleList.Add(addObject);
        }

        if (QueryDataManager.monBattleSceneData.isMonSoulPowerUsed)
        {
            addObject = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/SoulstEff", UIElementDic["popAnchor"]);
            addObject.name = "SoulPowerUP";
            addObject.SetActive(false);
            PreBattleList.Add(addObject);
        }

        // Combos are built only when usecombolistcnt is above 0, but once they are, one object is
        // created for each entry in MonBattleComboList.
        if (QueryDataManager.monBattleSceneData.usecombolistcnt > 0)
        {
            int cnt = 0;

            QueryDataManager.monBattleSceneData.MonBattleComboList.ForEach((obj) =>
            {
                addObject = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/ComboActionParent", UIElementDic["popAnchor"]);

                var curNameLabel = Extensions.Search(addObject.transform, "ComboName").GetComponent<UILabel>();
                curNameLabel.text = obj.combo.name;

                var curExplanLabel = Extensions.Search(addObject.transform, "ComboEffLabel").GetComponent<UILabel>();
                curExplanLabel.text = obj.combo.Battle_explain;

                var curSprite = Extensions.Search(addObject.transform, "Combo_Sprite").GetComponent<UISprite>();
                Extensions.SpriteChage(curSprite, obj.combo.comboSpriteName);

                addObject.name = "Combo" + cnt.ToString();
                cnt++;

                //회복
                if (obj.addHp > 0)
                {
                    var drainHealObj = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/ComboHealAction", addObject);
                    var curNumLabel = Extensions.Search(drainHealObj.transform, "DrainHealNumber").GetComponent<UILabel>();

                    curNumLabel.text = obj.addHp.ToString();
                }

                //타격
                if (obj.HitDmg > 0)
                {
                    var hitAttackObj = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/ComborHitAction", addObject);
                    var curNumLabel = Extensions.Search(hitAttackObj.transform, "DrainAtkNumber").GetComponent<UILabel>();

                    curNumLabel.text = obj.HitDmg.ToString();
                }

                // The storage lets CheckComboAddAction find the combo's damage once the object
                // reaches the front of the queue.
                var comboInfos = addObject.AddComponent<ComboInfoStorage>();
                comboInfos.ComboHitDemage = obj.HitDmg;


                addObject.SetActive(false);
                PreBattleList.Add(addObject);
            });
        }

        addObject = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/BattleStart", UIElementDic["popAnchor"]);
        addObject.name = "BattleStart";
        addObject.SetActive(false);
        PreBattleList.Add(addObject);

        isinitPlayerHp = true;

        NextPreBattleRun();
    }


    /// <summary>
    /// isShow:true 전체 보여주기 
    /// </summary>
    /// <param name="isShow"></param>
    void UISetUseWepIcon(bool isShow)
    {
        if (isShow && !isShowWepIcon)
        {
            int pos_x = 0;
            int step_width = 140;
            int counter = 0;

            if (QueryDataManager.monBattleSceneData.MonBattleUseWepList.Count == 1)
            {
                pos_x = 0;
            }
            else if (QueryDataManager.monBattleSceneData.MonBattleUseWepList.Count == 2)
            {
                pos_x = -74;
            }
            else if (QueryDataManager.monBattleSceneData.MonBattleUseWepList.Count == 3)
            {
                pos_x = -140;
            }

            QueryDataManager.monBattleSceneData.MonBattleUseWepList.ForEach((obj) =>
            {
                var curWepIconObj = Extensions.SetWepIcon(obj.wepInfo, UIElementDic["Wep_Icon"], false, false, true, true, false, obj.wep_lv, obj.wep_legendy);
                curWepIconObj.transform.localPosition = new Vector3(pos_x + (counter * step_width), curWepIconObj.transform.localPosition.y, curWepIconObj.transform.localPosition.z);
                counter++;
            });

            isShowWepIcon = true;
        }
        else if (!isShow)
        {
            UIElementDic["Wep_Icon"].SetActive(false);
        }
    }

    /// <summary>
    /// Applies the damage of the combo at the head of PreBattleList straight to cur_mon_hp and
    /// animates the bar. It returns true only when that damage brings the monster to 0 or below;
    /// non-combo objects have no storage and return false.
    /// </summary>
    bool CheckComboAddAction()
    {
        var storage = PreBattleList[0].GetComponent<ComboInfoStorage>();

        if (storage != null && storage.ComboHitDemage > 0)
        {
            var sbData = QueryDataManager.monBattleSceneData;

            sbData.cur_mon_hp -= storage.ComboHitDemage;
            SetMonSliderHp(sbData.cur_mon_hp, true);
            if (sbData.cur_mon_hp <= 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Shows the head of PreBattleList with its sound and animation, then removes it; its exit
    /// event calls this method again for the next object. When the queue is empty, the weapon icons
    /// are hidden and the log sequence begins.
    /// </summary>
    void NextPreBattleRun()
    {
        if (PreBattleList.Count > 0)
        {
            #region Sound
            if (PreBattleList[0].name.Contains("Combo"))
            {
                UISetUseWepIcon(true);
                
                AudioController.PlayEx(SoundNameExtern.combo);
            }

            else if (PreBattleList[0].name.Equals("PosionCapsuleEff"))
            {
                AudioController.PlayEx(SoundNameExtern.combo);
            }
            else if (PreBattleList[0].name.Equals("SoulPowerUP"))
            {
                AudioController.PlayEx(SoundNameExtern.combo);
            }
            else if (PreBattleList[0].name.Equals("BattleStart"))
            {
                UISetUseWepIcon(false);
                AudioController.PlayEx(SoundNameExtern.battle_attack);
            }
            #endregion

            PreBattleList[0].SetActive(true);

            if (PreBattleList[0].animation != null)
            {
                PreBattleList[0].animation.Play();
            }

            // This must read PreBattleList[0] before the RemoveAt below. A combo that kills the
            // monster routes its exit to BattlePlayerWin, so the rest of the queue and the log are
            // never played.
            if (CheckComboAddAction())
            {
                PreBattleList[0].GetComponent<DestoryParentGameObject>().OnExit += this.BattlePlayerWin;
            }
            else
            {
                PreBattleList[0].GetComponent<DestoryParentGameObject>().OnExit += this.NextPreBattleRun;
            }

            PreBattleList.RemoveAt(0);
        }
        else
        {
            UISetUseWepIcon(false);
            SetBattleSequence();
        }
    }

    /// <summary>
    /// Returns the sprite name for a spirit mark: the "B" variant when isGetMark is true, otherwise
    /// "A". Types other than Fire, Sunder and Wind return null.
    /// </summary>
    string UISetSpiriteMark(SpiritType type, bool isGetMark)
    {
        string spiriteMark = null;

        if (type == SpiritType.Fire)
        {
            spiriteMark = isGetMark ? "FireB" : "FireA";
        }
        else if (type == SpiritType.Sunder)
        {
            spiriteMark = isGetMark ? "ThunB" : "ThunA";
        }
        else if (type == SpiritType.Wind)
        {
            spiriteMark = isGetMark ? "WindB" : "WindA";
        }

        return spiriteMark;
    }

    /// <summary>
    /// Shows the skill cut-in for the current entry, with its name, explanation and spirit marks.
    /// It moves the entry to Act2DSkill_Play; when the cut-in object exits, SetBattleSequence plays
    /// the 2D skill clip.
    /// </summary>
    void SetSkillEyeDirect()
    {
        PlayerSkill = LoadAB.Instance.LoadBattleCharSkillEffect(QueryDataManager.monBattleSceneData.charinfo, UIElementDic["EffAnchor"]);

        PlayerChar.SetActive(true);
        UIElementDic["Anchor2DAct"].SetActive(false);

        // This exit is what moves the skill chain on to its next stage.
        PlayerSkill.GetComponent<DestoryParentGameObject>().OnExit += this.SetBattleSequence;


        var curGameobj = Extensions.Search(PlayerSkill.transform, "SkillName").gameObject;
        var labelGameObj = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/SkillLabel", curGameobj);
        labelGameObj.GetComponent<UILabel>().text = curlog.Skill.name;

        var curExplainGameobj = Extensions.Search(PlayerSkill.transform, "SkillNotice").gameObject;
        var explainGameObj = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/SkillNotice", curExplainGameobj);
        explainGameObj.GetComponent<UILabel>().text = curlog.Skill.explain;

        //검에서 해당하는 스킬이 무엇인지 확인. 
        SpiritType spiriteType = SpiritType.None;
        // The first spirit on the weapon whose skill has the same uniq_idx as the entry's skill
        // decides the marks. If none matches, the marks are hidden.
        foreach (WepSpirit curSpirit in curlog.WeaponInfo.spirit)
        {
            if (curSpirit != null && curSpirit.Skill != null)
            {
                if (curSpirit.Skill.uniq_idx == curlog.Skill.uniq_idx)
                {
                    spiriteType = curSpirit.Type;
                    break;
                }
            }
        }

        if (spiriteType == SpiritType.None)
        {
            Extensions.Search(PlayerSkill.transform, "symbol").gameObject.SetActive(false);
            Extensions.Search(PlayerSkill.transform, "typeA").gameObject.SetActive(false);
            Extensions.Search(PlayerSkill.transform, "typeB").gameObject.SetActive(false);
        }
        else
        {
            //성격 해당 정령 별 a,b, 성력 마크 변환.
            //심볼 : 현재 선택한 정령.
            //A : 장비에 있는 정령. A,
            //B : 나머지 정령, B
            var curSprite = Extensions.Search(PlayerSkill.transform, "symbol").GetComponent<UISprite>();
            Extensions.SpriteChage(curSprite, UISetSpiriteMark(spiriteType, true));

            curSprite = Extensions.Search(PlayerSkill.transform, "typeA").GetComponent<UISprite>();
            Extensions.SpriteChage(curSprite, UISetSpiriteMark(spiriteType, false));

            curSprite = Extensions.Search(PlayerSkill.transform, "typeB").GetComponent<UISprite>();
            Extensions.SpriteChage(curSprite, UISetSpiriteMark(spiriteType, false));

            // The spirit model is loaded only when the scene data has spirit info.
            if (QueryDataManager.monBattleSceneData.spiriteInfo != null)
            {
                var curSpiriteObj = Extensions.Search(PlayerSkill.transform, "SpritsAnchor").gameObject;

                //정령의 리소스 로딩.
                string curPrefebName = Extensions.GetSpiriteNameByType(spiriteType, QueryDataManager.monBattleSceneData.spiriteInfo);
                var curSpiriteResObj = LoadAB.Instance.LoadSpiriteGod(QueryDataManager.monBattleSceneData.spiriteInfo.assetBundleName, curPrefebName, curSpiriteObj);
            }
        }

        curlog.WarDirectState = WarDirectState.Act2DSkill_Play;
        Invoke("PlaySkillEyeSound", PlaySkillEyeSoundTime);
    }

    /// <summary>
    /// Plays one 3D attack. It adds a battle camera with the next shuffled preset, whose OnExit
    /// calls OnPlayerCamExit for the hit. It also switches the normal or skill background, attaches
    /// this weapon's preloaded models to the hand anchors and plays the character animation named
    /// by animationNum.
    /// </summary>
    void Action3DDirect(WarDirectState PlayType)
    {
        PlayerChar.SetActive(true);

        string battleCamStr = "Prefabs/BattleUI/BattleCam/BattleCam";

        Player_Cam = Extensions.AddChildToParentTypeNGUI(battleCamStr, UIElementDic["PlayerCamAnchor"]);

        Player_Cam.GetComponent<CamPosChangeToMainCam>().OnExit += this.OnPlayerCamExit;

        if (PlayType == WarDirectState.Act3DNormal_Play)
        {
            Player_Cam.GetComponent<CamPosChangeToMainCam>().isNormalCamPlay = true;
            UIElementDic["battleEnv"].SetActive(true);
            UIElementDic["battleEnvsk"].SetActive(false);
            SetSkillBGEff(false);
        }
        else
        {
            UIElementDic["battleEnv"].SetActive(false);
            UIElementDic["battleEnvsk"].SetActive(true);
            SetSkillBGEff(true);
        }

        Player_Cam.GetComponent<CamPosChangeToMainCam>().SetCam(NorCamPlayList[NormalCamPlayCounter]);

        // After NormalCamCount plays, the counter wraps to 0 and the order is reshuffled.
        NormalCamPlayCounter++;

        if (NormalCamPlayCounter >= NormalCamCount)
        {
            NormalCamPlayCounter = 0;
            NorCamPlayList.ShuffleList<int>();
        }

        if (!curlog.WeaponInfo.battleAnchor_1.Equals("null"))
        {
            PlayerHand_1 = Extensions.Search(PlayerChar.transform, curlog.WeaponInfo.battleAnchor_1);
            if (PlayerHand_1 != null)
            {
                // Finds the model that LoadPlayerWeaponAll stored under this weapon's uniq_idx.
                PlayerWeapon_1 = PlayerWeaponOneDic.ToList<KeyValuePair<int, UseWepInfo>>().Find(obj => obj.Key.Equals(curlog.WeaponInfo.uniq_idx)).Value.Wep3DObj;
                PlayerWeapon_1.SetActive(true);
                PlayerHand_1.gameObject.AttachChildFromParent(PlayerWeapon_1);
                PlayerWeapon_1.SetWeaponAnchor(PlayerWeapon_1, AttachType.ForBattle);

                //무기별 에니메이션 처리.
                var weaponAni = PlayerWeapon_1.GetComponentInChildren<Animation>();
                if (weaponAni != null)
                {
                    // Only a weapon whose animation has a clip named "trans" plays that clip here;
                    // it is restarted from the beginning.
                    var aniClip = weaponAni.GetClip("trans");

                    if (aniClip != null)
                    {
                        weaponAni.Stop();
                        weaponAni.Play(aniClip.name);
                    }
                }
            }
        }

        // The second model is used only when the weapon has a second anchor and that anchor exists
        // on the character.
        if (!curlog.WeaponInfo.battleAnchor_2.Equals("null"))
        {
            PlayerHand_2 = Extensions.Search(PlayerChar.transform, curlog.WeaponInfo.battleAnchor_2);

            if (PlayerHand_2 != null)
            {
                PlayerWeapon_2 = PlayerWeaponTwoDic.ToList<KeyValuePair<int, UseWepInfo>>().Find(obj => obj.Key.Equals(curlog.WeaponInfo.uniq_idx)).Value.Wep3DObj;
                PlayerWeapon_2.SetActive(true);
                PlayerHand_2.gameObject.AttachChildFromParent(PlayerWeapon_2);
                PlayerWeapon_2.SetWeaponAnchor(PlayerWeapon_2, AttachType.ForBattle);
            }
        }


        //에니메이션 재생.
        PlayerChar.animation.Play(curlog.WeaponInfo.animationNum.ToString());
    }

    /// <summary>
    /// Plays a 2D weakness-weapon clip in place of the 3D character. It changes the entry to
    /// Act3DNormal_Play so that SetBattleSequence, called after Action2DPlayTime, goes on to the 3D
    /// attack for the same entry.
    /// </summary>
    void ActionBnouseWeapon2DAction()
    {
        UIElementDic["battleEnv"].SetActive(true);
        UIElementDic["battleEnvsk"].SetActive(false);
        SetSkillBGEff(false);

        PlayerChar.SetActive(false);
        UIElementDic["Anchor2DAct"].SetActive(true);

        // Removes the previous 2D clip before loading the next.
        GameObject.DestroyObject(Action2D);

        Load2DActionDirect(Run2DActionList[Run2DActionShowCounter]);
        Invoke("SetBattleSequence", Action2DPlayTime);

        // The extra "2DACT5" element is shown only for clip 5.
        if (Run2DActionList[Run2DActionShowCounter] == 5)
        {
            UIElementDic["2DACT5"].SetActive(true);
        }
        else
        {
            UIElementDic["2DACT5"].SetActive(false);
        }

        Run2DActionShowCounter++;

        if (Run2DActionShowCounter >= Run2DActionList.Count)
        {
            Set2DActionDirect();
        }

        var UIanchor = GameObject.Find("EffAnchor");

        WeaknessAction = Extensions.AddChildToParentTypeNGUI("Prefabs/BattleUI/WeaknessAction", PopUpSeq.seq_2);

        curlog.WarDirectState = WarDirectState.Act3DNormal_Play;
    }

    /// <summary>
    /// Plays the character's 2D skill clip. It changes the entry to Act3DSkill_Play so that, after
    /// Action2DSkillPlayTime, SetBattleSequence plays the 3D skill for the same entry.
    /// </summary>
    void ActionSkill2DAction()
    {
        UIElementDic["battleEnv"].SetActive(true);
        UIElementDic["battleEnvsk"].SetActive(false);
        SetSkillBGEff(false);

        PlayerChar.SetActive(false);


        UIElementDic["Anchor2DAct"].SetActive(true);
        UIElementDic["2DACT5"].SetActive(false);

        GameObject.DestroyObject(Action2D);

        Load2DActionSkillDirect();
        Invoke("SetBattleSequence", Action2DSkillPlayTime);

        curlog.WarDirectState = WarDirectState.Act3DSkill_Play;
    }

    /// <summary>
    /// Starts a monster attack. It clears the speech labels, sets the monster to its attack state,
    /// adds a red flash, and after MonAttTime seconds MonAttackExit shows the damage.
    /// </summary>
    void ActionMonAttAction()
    {
        UIElementDic["lasthit_Label"].GetComponent<UILabel>().text = null;
        UIElementDic["normalhit_Label"].GetComponent<UILabel>().text = null;

        var timeCallFunc = Monster.GetComponent<WaitTimeAndCallFunction>();

        // The timer component is kept on the monster (autoDestory false) and reset on later
        // attacks, instead of a new one being added each time.
        if (timeCallFunc == null)
        {
            timeCallFunc = Monster.AddComponent<WaitTimeAndCallFunction>();
        }
        else
        {
            timeCallFunc.Reset();
        }

        timeCallFunc.WaitTime = MonAttTime;

        Monster.GetComponent<SetMonsterValue>().state = MonAniState.Attack;

        timeCallFunc.autoDestory = false;
        timeCallFunc.OnExit += this.MonAttackExit;

        string redEffstr = "Prefabs/BattleUI/RedColorChage";
        MonAttackEffect = Extensions.AddChildToParentTypeNGUI(redEffstr, UIElementDic["EffAnchor"]);
    }

    /// <summary>
    /// Core step of the sequence. It destroys objects left by the last step, hides all weapon
    /// models, re-enables the UI camera and reads the head entry. A player entry is dispatched by
    /// WarDirectState; a monster entry starts an attack. With no entries left, BattleEnd runs
    /// instead. Each presentation path calls back into this method.
    /// </summary>
    void SetBattleSequence()
    {
        if (QueryDataManager.monBattleSceneData.MonBattleLogList.Count > 0)
        {
            isRunBattleSequence = true;

            GameObject.DestroyObject(Player_Cam);
            GameObject.DestroyObject(PlayerAttackEffect);
            GameObject.DestroyObject(PlayerSkillAttackEffect);

            GameObject.DestroyObject(MonAttackEffect);
            GameObject.DestroyObject(PlayerSkill);
            GameObject.DestroyObject(WeaknessAction);

            PlayerWeaponOneDic.Values.ToList().ForEach((obj) =>
            {
                obj.Wep3DObj.SetActive(false);
            });

            PlayerWeaponTwoDic.Values.ToList().ForEach((obj) =>
            {
                obj.Wep3DObj.SetActive(false);
            });

            // Turned back on at every step; the player 3D and 2D branches below turn it off again.
            UIElementDic["UICamera"].camera.enabled = true;

            curlog = QueryDataManager.monBattleSceneData.MonBattleLogList[0];


            if (curlog.Attacker == BattleAttacker.player)
            {
                if (isinitPlayerHp)
                {
                    UiSetPlayerHp(curlog.startuserhp, false);
                    isinitPlayerHp = false;
                    if (DevSetting.isONDebug)
                    {
                        Debug.Log("유저 hp startuserhp 으로 세팅 ! ");
                    }
                }

                // A weapon whose type is in the monster's WeaknessWeaponTypeList first gets the 2D
                // weakness clip; other weapons go straight to the 3D attack.
                if (curlog.WarDirectState == WarDirectState.ActCheckBnouseWeapon)
                {
                    var isWeaknessWeapon = QueryDataManager.monBattleSceneData.MonData.WeaknessWeaponTypeList.Count(find_obj => find_obj == curlog.WeaponInfo.weaponType);

                    if (isWeaknessWeapon > 0)
                    {
                        curlog.WarDirectState = WarDirectState.Act2DNormal_Play;
                    }
                    else
                    {
                        curlog.WarDirectState = WarDirectState.Act3DNormal_Play;
                    }
                }

                // Skill entries pass through ActEyeFlash_Play, then Act2DSkill_Play, then
                // Act3DSkill_Play. Each method sets the next state before this one is called
                // again.
                if (curlog.WarDirectState == WarDirectState.ActEyeFlash_Play)
                {
                    SetSkillEyeDirect();
                }
                else if (curlog.WarDirectState == WarDirectState.Act2DNormal_Play)
                {
                    UIElementDic["UICamera"].camera.enabled = false;
                    UIElementDic["Anchor2DAct"].SetActive(false);
                    ActionBnouseWeapon2DAction();
                    // Called after ActionBnouseWeapon2DAction has already set the state to
                    // Act3DNormal_Play, so SetBattleText picks a normal line; isPlaySayText keeps
                    // the later 3D stage from picking another.
                    SetBattleText(curlog);
                }
                else if (curlog.WarDirectState == WarDirectState.Act2DSkill_Play)
                {
                    UIElementDic["UICamera"].camera.enabled = false;
                    UIElementDic["Anchor2DAct"].SetActive(false);
                    ActionSkill2DAction();
                    // By this point the state is Act3DSkill_Play, so a skill line is chosen.
                    SetBattleText(curlog);
                }
                else if (curlog.WarDirectState == WarDirectState.Act3DNormal_Play)
                {
                    UIElementDic["UICamera"].camera.enabled = false;
                    UIElementDic["Anchor2DAct"].SetActive(false);
                    GameObject.DestroyObject(Action2D);
                    Action3DDirect(WarDirectState.Act3DNormal_Play);
                    SetBattleText(curlog);
                    MakePlayerHeal();
                }
                else if (curlog.WarDirectState == WarDirectState.Act3DSkill_Play)
                {
                    UIElementDic["UICamera"].camera.enabled = false;
                    UIElementDic["Anchor2DAct"].SetActive(false);
                    GameObject.DestroyObject(Action2D);
                    Action3DDirect(WarDirectState.Act3DSkill_Play);
                    SetBattleText(curlog);
                    MakePlayerHeal();
                }
            }
            else if (curlog.Attacker == BattleAttacker.monster)
            {
                ActionMonAttAction();
            }
        }
        else
        {
            BattleEnd();
        }
    }

    void PlaySkillEyeSound()
    {
        AudioController.PlayEx(SoundNameExtern.skill);
    }

    /// <summary>
    /// Hides all three skill background variants, then shows one at random when isShow is true.
    /// Random.Range(0, 100) gives 0 to 99: 0-32 picks HorAnchor, 33-65 picks perAnchor and 66-99
    /// picks verAnchor.
    /// </summary>
    void SetSkillBGEff(bool isShow)
    {
        UIElementDic["HorAnchor"].SetActive(false);
        UIElementDic["perAnchor"].SetActive(false);
        UIElementDic["verAnchor"].SetActive(false);

        if (isShow)
        {
            int percentage = UnityEngine.Random.Range(0, 100);

            if (percentage < 33)
            {
                UIElementDic["HorAnchor"].SetActive(true);
            }
            else if (percentage < 66)
            {
                UIElementDic["perAnchor"].SetActive(true);
            }
            else
            {
                UIElementDic["verAnchor"].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Called once the log is empty. A loss moves straight to the result flow; any other result
    /// plays the monster's death first.
    /// </summary>
    void BattleEnd()
    {
        UIElementDic["UICamera"].camera.enabled = true;

        if (QueryDataManager.monBattleSceneData.resultData.result == BattleResult.Lose)
        {
            MoveResult();
        }
        else
        {
            BattlePlayerWin();
        }
    }

    /// <summary>
    /// Runs when the log ends on a win, and when a combo reduces the monster's HP to 0. It tweens
    /// the bar to 0, plays the death effect whose exit calls MoveResult, makes the monster destroy
    /// itself after its death animation, and replaces all audio with the finish sound.
    /// </summary>
    void BattlePlayerWin()
    {
        string MonDieEffStr = "Prefabs/BattleEff/DesEff";

        SetMonSliderHp(0, true);

        MonDieEffect = Extensions.AddChildToParentTypeNGUI(MonDieEffStr, UIElementDic["EffAnchor"]);
        MonDieEffect.GetComponent<WaitTimeAndCallFunction>().OnExit += this.MoveResult;

        Monster.GetComponent<SetMonsterValue>().state = MonAniState.Die;
        Monster.GetComponent<SetMonsterValue>().IdleStateChange = false;
        Monster.GetComponent<SetMonsterValue>().stateEndDestory = true;

        UIElementDic["IsPoisonEff"].SetActive(false);

        AudioController.StopAll();
        AudioController.PlayEx(SoundNameExtern.monster_finish);
    }

    /// <summary>
    /// Runs when the battle camera finishes. For a player entry, it spawns the hit effect and sets
    /// the monster's hit state, choosing the skill or normal variant from WarDirectState. The
    /// effect's exit then leads to PlayerAttackEffectExit.
    /// </summary>
    void OnPlayerCamExit()
    {
        if (QueryDataManager.monBattleSceneData.MonBattleLogList.Count > 0)
        {
            curlog = QueryDataManager.monBattleSceneData.MonBattleLogList[0];

            if (curlog.Attacker == BattleAttacker.player)
            {
                GameObject.DestroyObject(Action2D);

                UIElementDic["UICamera"].camera.enabled = true;

                if (curlog.WarDirectState == WarDirectState.Act3DSkill_Play)
                {
                    //이펙트 액션
                    string eff_path = "Prefabs/BattleEff/SkillHitEff01";

                    PlayerSkillAttackEffect = Extensions.AddChildToParentTypeNGUI(eff_path, UIElementDic["HitEffAnchor"]);
                    PlayerSkillAttackEffect.GetComponent<WaitTimeAndCallFunction>().OnExit += this.PlayerAttackEffectExit;
                    Monster.GetComponent<SetMonsterValue>().state = MonAniState.SKill_Hit;

                    // The counter is reset before scheduling, so every skill hit plays
                    // playSkillSoundSeq from its first sound.
                    EffectSoundPlayCounter = 0;
                    AudioController.PlayEx(SoundNameExtern.attack_gunimpact);
                    SkillSoundTime.ForEach((obj) =>
                    {
                        Invoke("EffectSoundPlay", obj);
                    });

                }
                else
                {
                    //이펙트 액션
                    string eff_path = "Prefabs/BattleEff/" + curlog.WeaponInfo.attackEffect;

                    PlayerAttackEffect = Extensions.AddChildToParentTypeNGUI(eff_path, UIElementDic["HitEffAnchor"]);
                    PlayerAttackEffect.GetComponent<WaitTimeAndCallFunction>().OnExit += this.PlayerAttackEffectExit;
                    Monster.GetComponent<SetMonsterValue>().state = MonAniState.Hit;

                    // Axe, spear and sword use the sword impact sound; every other weapon type
                    // uses the gun impact sound.
                    if (curlog.WeaponInfo.weaponType == WeaponType.AXE
                        || curlog.WeaponInfo.weaponType == WeaponType.SPEAR
                        || curlog.WeaponInfo.weaponType == WeaponType.SWORD)
                    {
                        AudioController.PlayEx(SoundNameExtern.attack_swordimpact);
                    }
                    else
                    {
                        AudioController.PlayEx(SoundNameExtern.attack_gunimpact);
                    }
                }

                ClearBattleText();
            }
        }
    }

    /// <summary>
    /// Plays the next sound in playSkillSoundSeq and wraps after the fourth.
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



    /// <summary>
    /// After the hit effect, shows the damage number, any extra attack effects, and the monster bar
    /// moving to endmonhp. When the damage number exits, PlayerAttackNumActionExit removes the
    /// entry.
    /// </summary>
    void PlayerAttackEffectExit()
    {
        if (QueryDataManager.monBattleSceneData.MonBattleLogList.Count > 0)
        {
            curlog = QueryDataManager.monBattleSceneData.MonBattleLogList[0];

            if (curlog.Attacker == BattleAttacker.player)
            {
                string PlayerNumberStr = "Prefabs/BattleUI/PlayerDmgAction";

                PlayerAttackNumber = Extensions.AddChildToParentTypeNGUI(PlayerNumberStr, UIElementDic["EffAnchor"]);
                PlayerAttackNumber.GetComponent<WaitTimeAndCallFunction>().OnExit += this.PlayerAttackNumActionExit;
                PlayerAttackNumber.GetComponentInChildren<UILabel>().text = string.Format("{0}", curlog.useratk);

                MakePlayerAddAttack();//플레이어 추가 공격

                SetMonSliderHp(curlog.endmonhp, true);
            }
        }
    }

    /// <summary>
    /// Shows a heal popup when the entry has a positive skillheal, and raises the player bar to
    /// startuserhp + skillheal, capped at max_play_hp. With a start of 900, a heal of 300 and a
    /// maximum of 1000, the bar shows 1000.
    /// </summary>
    void MakePlayerHeal()
    {
        //힐
        if (curlog.skillheal > 0)
        {
            string PlayerHealPath = "Prefabs/BattleUI/PlayerHealAction";

            PlayerHeal = Extensions.AddChildToParentTypeNGUI(PlayerHealPath, PopUpSeq.seq_1);
            var PlayerHealNumber = Extensions.Search(PlayerHeal.transform, "DrainHealNumber").GetComponent<UILabel>();
            PlayerHealNumber.text = string.Format("{0}", curlog.skillheal);


            PlayerHeal.GetComponent<WaitTimeAndCallFunction>().OnExit += this.PlayerHealExit;

            var int_hp = curlog.startuserhp + curlog.skillheal;

            if (int_hp > QueryDataManager.monBattleSceneData.max_play_hp)
            {
                int_hp = QueryDataManager.monBattleSceneData.max_play_hp;
            }

            UiSetPlayerHp(int_hp, true);

            if (DevSetting.isONDebug)
            {
                Debug.Log("PlayerHealAction!!");
            }
        }
    }

    void PlayerHealExit()
    {
        GameObject.DestroyObject(PlayerHeal);
    }

    /// <summary>
    /// Shows extra attack effects. Damage over time is independent of the others. Drain and added
    /// hit are exclusive, with drain taking precedence when both are positive.
    /// </summary>
    void MakePlayerAddAttack()
    {
        #region 추가 공격
        if (curlog.dotatk > 0)
        {
            string dotAtkPath = "Prefabs/BattleUI/PlayerDotAction";

            PlayerAttackAdd_1 = Extensions.AddChildToParentTypeNGUI(dotAtkPath, UIElementDic["EffAnchor"]);
            var dotNumLabel = Extensions.Search(PlayerAttackAdd_1.transform, "DrainAtkNumber").GetComponent<UILabel>();
            dotNumLabel.text = string.Format("{0}", curlog.dotatk);

            PlayerAttackAdd_1.GetComponent<WaitTimeAndCallFunction>().OnExit += this.PlayerAttackAdd_1_Exit;

            if (DevSetting.isONDebug)
            {
                Debug.Log("PlayerDotAction!!");
            }
        }

        if (curlog.drain > 0)
        {
            string drainActionPath = "Prefabs/BattleUI/PlayerDrainAction";

            PlayerAttackAdd_2 = Extensions.AddChildToParentTypeNGUI(drainActionPath, UIElementDic["EffAnchor"]);

            var drainAtkLabel = Extensions.Search(PlayerAttackAdd_2.transform, "DrainAtkNumber").GetComponent<UILabel>();
            drainAtkLabel.text = string.Format("{0}", curlog.drain);

            var drainHealLabel = Extensions.Search(PlayerAttackAdd_2.transform, "DrainHealNumber").GetComponent<UILabel>();
            drainHealLabel.text = string.Format("{0}", curlog.drain);

            PlayerAttackAdd_2.GetComponent<WaitTimeAndCallFunction>().OnExit += this.PlayerAttackAdd_2_Exit;

            // Drain also heals by the same amount, starting from startuserhp and capped at
            // max_play_hp, as in MakePlayerHeal.
            var int_hp = curlog.startuserhp + curlog.drain;

            if (int_hp > QueryDataManager.monBattleSceneData.max_play_hp)
            {
                int_hp = QueryDataManager.monBattleSceneData.max_play_hp;
            }

            UiSetPlayerHp(int_hp, true);

            if (DevSetting.isONDebug)
            {
                Debug.Log("PlayerDrainAction!!");
            }
        }
        else if (curlog.addhitskillatk > 0)
        {
            string addAtkPath = "Prefabs/BattleUI/PlayerHitAction";

            PlayerAttackAdd_3 = Extensions.AddChildToParentTypeNGUI(addAtkPath, UIElementDic["EffAnchor"]);
            var hitLabel = Extensions.Search(PlayerAttackAdd_3.transform, "DrainAtkNumber").GetComponent<UILabel>();
            hitLabel.text = string.Format("{0}", curlog.addhitskillatk);

            PlayerAttackAdd_3.GetComponent<WaitTimeAndCallFunction>().OnExit += this.PlayerAttackAdd_3_Exit;

            if (DevSetting.isONDebug)
            {
                Debug.Log("PlayerHitAction!!");
            }
        }
        #endregion
    }

    void PlayerAttackAdd_1_Exit()
    {
        GameObject.DestroyObject(PlayerAttackAdd_1);
    }

    void PlayerAttackAdd_2_Exit()
    {
        GameObject.DestroyObject(PlayerAttackAdd_2);
    }


    void PlayerAttackAdd_3_Exit()
    {
        GameObject.DestroyObject(PlayerAttackAdd_3);
    }


    /// <summary>
    /// End of a player entry: the head entry is removed before SetBattleSequence runs, so that call
    /// reads the next entry.
    /// </summary>
    void PlayerAttackNumActionExit()
    {
        QueryDataManager.monBattleSceneData.MonBattleLogList.RemoveAt(0);
        GameObject.DestroyObject(PlayerAttackNumber);

        SetBattleSequence();
    }

    /// <summary>
    /// Adds the shield and evade effects for a monster attack. It must run after MonAttackNumber
    /// exists, because an evade hides that object's damage label.
    /// </summary>
    void MakeMonAttackAddAction()
    {
        // 방어막 공격
        if (curlog.useshield > 0)
        {
            string monShieldActionPath = "Prefabs/BattleUI/PlayerPreventAction";

            MonAttackAdd_2_Effect = Extensions.AddChildToParentTypeNGUI(monShieldActionPath, UIElementDic["EffAnchor"]);
            var repairLabel = Extensions.Search(MonAttackAdd_2_Effect.transform, "DrainHealNumber").GetComponent<UILabel>();
            repairLabel.text = string.Format("{0}", curlog.useshield);

            MonAttackAdd_2_Effect.GetComponent<WaitTimeAndCallFunction>().OnExit += this.MonAttack_2_Exit;

            if (DevSetting.isONDebug)
            {
                Debug.Log("플레이어 방어막!!");
            }
        }

        //회피
        if (curlog.isevade)
        {
            string monDogImagePath = "Prefabs/BattleUI/PlayerDodgeAction";

            MonAttackAdd_3_Effect = Extensions.AddChildToParentTypeNGUI(monDogImagePath, UIElementDic["EffAnchor"]);
            MonAttackAdd_3_Effect.GetComponent<WaitTimeAndCallFunction>().OnExit += this.MonAttack_3_Exit;

            MonAttackNumber.GetComponentInChildren<UILabel>().gameObject.SetActive(false);
            if (DevSetting.isONDebug)
            {
                Debug.Log("플레이어 회피!!!");
            }
        }
    }

    void MonAttack_1_Exit()
    {
        GameObject.DestroyObject(MonAttackAdd_1_Effect);
    }

    void MonAttack_2_Exit()
    {
        GameObject.DestroyObject(MonAttackAdd_2_Effect);
    }

    void MonAttack_3_Exit()
    {
        GameObject.DestroyObject(MonAttackAdd_3_Effect);
    }

    void MonAttackExit()
    {
        MonsetAttackEffActionExit();
    }

    /// <summary>
    /// Shows the monster's damage number and moves the player bar to enduserhp with a tween. When
    /// the number exits, MonAttackNumActionExit removes the entry.
    /// </summary>
    void MonsetAttackEffActionExit()
    {
        if (QueryDataManager.monBattleSceneData.MonBattleLogList.Count > 0)
        {
            curlog = QueryDataManager.monBattleSceneData.MonBattleLogList[0];

            if (curlog.Attacker == BattleAttacker.monster)
            {
                string monActionStr = "Prefabs/BattleUI/MonDmgAction";

                MonAttackNumber = Extensions.AddChildToParentTypeNGUI(monActionStr, UIElementDic["EffAnchor"]);
                MonAttackNumber.GetComponent<WaitTimeAndCallFunction>().OnExit += this.MonAttackNumActionExit;
                MonAttackNumber.GetComponentInChildren<UILabel>().text = curlog.monatk.ToString();

                MakeMonAttackAddAction();//몬스터 추가 공격

                UiSetPlayerHp(curlog.enduserhp, true);

                AudioController.PlayEx(SoundNameExtern.attack_monimpact);
            }

        }
    }

    /// <summary>
    /// Splits the loaded lines into skill and normal lists, shuffles each and restarts both
    /// counters.
    /// </summary>
    void ShuffSayText()
    {
        SkillSayList = SayAndSndDataList.FindAll((obj) => obj.GroupIdx == SayAndSndTextGroup.BATTLE_SKILL);

        NormalSayList = SayAndSndDataList.FindAll((obj) => obj.GroupIdx == SayAndSndTextGroup.BATTLE_NORMAL);

        NormalSayList.ShuffleList<SayAndSndData>();
        SkillSayList.ShuffleList<SayAndSndData>();


        skillSayCounter = 0;
        NormalSayCounter = 0;
    }

    /// <summary>
    /// Shows one character line with its voice for an entry, at most once per entry, and hides the
    /// player name while it is on screen. A last hit draws from a freshly shuffled BATTLE_LAST
    /// list. Otherwise the skill or normal list is chosen by WarDirectState and its counter moves
    /// on, with a reshuffle after the last line.
    /// </summary>
    void SetBattleText(MonBattleLog curlog)
    {
        if (curlog.isPlaySayText)
            return;

        if (curlog.isLastHit) //마지막 액션
        {
            UIElementDic["normalhit_Label"].GetComponent<UILabel>().text = null;

            BattleSayLabel = UIElementDic["lasthit_Label"].GetComponent<UILabel>();

            var CurList = new List<SayAndSndData>();
            CurList = SayAndSndDataList.FindAll((obj) => obj.GroupIdx == SayAndSndTextGroup.BATTLE_LAST);

            CurList.ShuffleList<SayAndSndData>();

            // Reading CurList[0] needs at least one BATTLE_LAST line for this character.
            BattleSayLabel.text = CurList[0].msg;
            Extensions.PlayCharVoice(CurList[0].sound_id, this.gameObject, CurList[0].useAssetbundle);
        }
        else
        {
            UIElementDic["lasthit_Label"].GetComponent<UILabel>().text = null;
            BattleSayLabel = UIElementDic["normalhit_Label"].GetComponent<UILabel>();
            if (curlog.WarDirectState == WarDirectState.Act3DSkill_Play)
            {
                BattleSayLabel.text = SkillSayList[skillSayCounter].msg;
                Extensions.PlayCharVoice(SkillSayList[skillSayCounter].sound_id, this.gameObject, SkillSayList[skillSayCounter].useAssetbundle);
                skillSayCounter++;
                if (skillSayCounter >= SkillSayList.Count)
                {
                    SkillSayList.ShuffleList<SayAndSndData>();
                    skillSayCounter = 0;
                }
            }
            else
            {
                BattleSayLabel.text = NormalSayList[NormalSayCounter].msg;
                Extensions.PlayCharVoice(NormalSayList[NormalSayCounter].sound_id, this.gameObject, NormalSayList[NormalSayCounter].useAssetbundle);
                NormalSayCounter++;
                if (NormalSayCounter >= NormalSayList.Count)
                {
                    NormalSayCounter = 0;
                    NormalSayList.ShuffleList<SayAndSndData>();
                }
            }
        }

        // Set on the shared log entry, so the later 3D stage of the same entry returns early.
        curlog.isPlaySayText = true;
        UIElementDic["PlayerName"].SetActive(false);
    }

    /// <summary>
    /// Clears whichever speech label was last used and shows the player name again.
    /// </summary>
    void ClearBattleText()
    {
        if (BattleSayLabel != null)
        {
            BattleSayLabel.text = null;
        }

        UIElementDic["PlayerName"].SetActive(true);
    }

    /// <summary>
    /// End of a monster entry: the entry is removed, and the next player entry is set to start from
    /// its startuserhp.
    /// </summary>
    void MonAttackNumActionExit()
    {
        QueryDataManager.monBattleSceneData.MonBattleLogList.RemoveAt(0);
        GameObject.DestroyObject(MonAttackNumber);

        isinitPlayerHp = true;

        SetBattleSequence();
    }


    /// <summary>
    /// Guards MoveResult, which can be reached from more than one exit path, so the scene move is
    /// requested only once.
    /// </summary>
    bool isMoveResult = false;
    /// <summary>
    /// Chooses the next scene. A replay asks for the battle history by warkey; a win goes to the
    /// result scene; a loss first requests random friend suggestions, and their callback opens the
    /// result scene.
    /// </summary>
    void MoveResult()
    {
        if (isMoveResult)
            return;

        isMoveResult = true;

        if (QueryDataManager.monBattleSceneData.isReplay == true)
        {
            JSONClass req = new JSONClass();
            string warkeyStr = QueryDataManager.monBattleSceneData.warkey.ToString();
            req.Add("warkey", warkeyStr);

            WWWForm sendWw = MakeProtocol.MakeData(HttpProtocol.Mon_Battle_History_Req, req);
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MON_BATTLE_HISTORY, sendWw);
        }
        else if (QueryDataManager.monBattleSceneData.resultData.result == BattleResult.Win)
        {
            MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MON_BATTLE_RESULT, null);
        }
        else
        {
            WWWForm sendWw = MakeProtocol.MakeData(HttpProtocol.Find_Friend_Random_Req);
            SimpleConnecter.Instance.ReqSeverMsgTryReConnect(HttpProtocol.Find_Friend_Random_Req, ReqFindFriendAll, sendWw, true);
        }
    }

    /// <summary>
    /// On status 100 it clears the old friend data, then either sets test data in CLIENT_ONNY mode
    /// or adds one entry for each of the datacnt results. It moves to the result scene whatever the
    /// status.
    /// </summary>
    private void ReqFindFriendAll(string wwwText)
    {
        JSONNode ServerResult = Extensions.GetJSJONData(wwwText);

        int revStatus = Extensions.GetRevStatus(ServerResult);

        if (revStatus == 100)
        {
            QueryDataManager.DestoryFriendData();

            if (DevSetting.serverType == ServerType.CLIENT_ONNY)
            {
                SceneManager.SetData(SCENE_INFO.FINDBUDDY, "testData");
            }
            else
            {
                int datacnt = ServerResult["data"]["datacnt"].AsInt;

                for (int i = 0; i < datacnt; i++)
                {
                    int frinedKey = ServerResult["data"]["searchresultlist"][i]["friendkey"].AsInt;
                    int wepidx = ServerResult["data"]["searchresultlist"][i]["wepidx"].AsInt;
                    int charidx = ServerResult["data"]["searchresultlist"][i]["chartypeidx"].AsInt;

                    string name = ServerResult["data"]["searchresultlist"][i]["name"];
                    string say = ServerResult["data"]["searchresultlist"][i]["say"];

                    int lv = ServerResult["data"]["searchresultlist"][i]["lv"].AsInt;
                    int curFriendCnt = ServerResult["data"]["searchresultlist"][i]["curfriendcnt"].AsInt;
                    int curMaxFriendCnt = ServerResult["data"]["searchresultlist"][i]["curmaxfriendcnt"].AsInt;
                    bool islegend = ServerResult["data"]["searchresultlist"][i]["islegend"].AsBool;
                    int wep_lv = ServerResult["data"]["searchresultlist"][i]["weplv"].AsInt;

                    FirendListData data = new FirendListData(frinedKey, wepidx, charidx, name, lv, say, curFriendCnt, curMaxFriendCnt, true, islegend, wep_lv);
                    QueryDataManager.friendScendData.AddFirendListData(data);
                }
            }
        }

        MoveSceneCtrl.Instance.ReqSceneMove(SCENE_INFO.MON_BATTLE_RESULT, null);
    }

    /// <summary>
    /// Holds a loaded weapon model. Wep_Lv and isLegendy are filled only for models in
    /// PlayerWeaponOneDic.
    /// </summary>
    class UseWepInfo
    {
        public GameObject Wep3DObj;
        public int Wep_Lv;
        public bool isLegendy;
    }
}
