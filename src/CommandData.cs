using UnityEngine;


/// <summary>
/// One step of a scripted command sequence; which fields are read depends on the kind of step.
/// </summary>
public class CommandData
{
    #region ==== 커멘드들의 하위 인포 ====
    // none
    public int MainGroupIdx;
    public string Text;
    public string clickAction;
    public string clickActionParam;
    public Vector3 clickPoint;

    public int FinshTerm;

    // npc top
    public CommandList command;

    // talk
    public string bundleName;
    public string face_name;
    public string SoundID;

    // 씬 이동 
    public SCENE_INFO moveScene;

    // 보상관련
    public CommmonItem itemInfo;
    public int from;
    public int to;

    // 타깃 
    public int targetNum;
    public int subParam;

    public int TutoFinNum;

    // 다음에 실행할 튜토리얼
    public int LoadTutoNum;

    // 미션관련
    public int missionNum;
    #endregion

    // 세이브 관련
    public int saveKey;

    // 다이얼 관련 
    public ActionList ScriptAction;

    /// <summary>
    /// When true, the main lobby start popup is shown.
    /// </summary>
    public bool showMainLobbyStartPop;

    // 과금 유도 패널 관련 
    public TutoChargeType chargeType;


}
