/*
 * Test harness that loads a chosen character and weapon and puts them in a battle pose. Start
 * builds the data sheets and weapon list, loads the character picked by SelectChar under the
 * PlayerChar object, and finds the weapon whose uniq_idx equals FirstWep. It then loads the weapon
 * models and, last, adds the battle camera, attaches the weapons to anchors on the character and
 * starts its animation. LoadPlayerWeaponAll must run before SetBattleSequence, which parents the
 * weapon objects it creates.
 */
using UnityEngine;

public class weptestmgr : MonoBehaviour
{
    public int Itemlevel;
    
    public int SelectChar;

    public int FirstWep;
    public bool isSkillRunBackup;

    GameObject PlayerChar;

    Weapon findwep;
    GameObject PlayerWeapon_1;
    GameObject PlayerWeapon_2;

    #region Cam Values
    public GameObject Player_Cam;
    #endregion
    
    void Start()
    {
        // These setup calls come before the list searches below in Start.
        DataManager.MakeItemSheetInfo();
        DataManager.MakeMonsterInfo();
        DataManager.MakeCharInfo();
        DataManager.MakeComboSkillInfo();
        WeaponManager.Instance.SetWeaponManager();

        CharacterInfoSheet charinfo = DataManager.charinfoBasicList.Find(obj => obj.index == SelectChar);

        GameObject PlayerCharparent = GameObject.Find("PlayerChar");
        this.PlayerChar = LoadAB.Instance.LoadBattle3DChar(charinfo.prefabs_3d, PlayerCharparent);

        findwep = WeaponManager.Instance.WeaponList.Find(obj => obj.uniq_idx == FirstWep);

        LoadPlayerWeaponAll();
        SetBattleSequence();
    }

    void LoadPlayerWeaponAll()
    {
        GameObject PlayerCharparent = GameObject.Find("PlayerChar");
        PlayerWeapon_1 = LoadAB.Instance.LoadBattleWeapon(findwep, findwep.Wep3DName, PlayerCharparent, Itemlevel, true);
        // The string "null" marks a weapon with no second part; then PlayerWeapon_2 stays unset,
        // and SetBattleSequence checks the same field before touching it.
        if ( !findwep.battleAnchor_2.Equals("null") )
        {
            PlayerWeapon_2 = LoadAB.Instance.LoadBattleWeapon(findwep, findwep.Wep3DName_2, PlayerCharparent, Itemlevel, true);
        }
    }

    void SetBattleSequence()
    {

        GameObject PlayerMainCamParent = GameObject.Find("PlayerCamAnchor");
        string path = "Prefabs/BattleUI/BattleCam/BattleCam";
        Player_Cam = Extensions.AddChildToParentTypeNGUI(path, PlayerMainCamParent);

        if (!isSkillRunBackup)
            Player_Cam.GetComponent<CamPosChangeToMainCam>().isNormalCamPlay = true;

        if (!findwep.battleAnchor_1.Equals("null"))
        {
            Transform anchor = PlayerChar.transform.Search(findwep.battleAnchor_1);
            if (anchor != null)
            {
                anchor.gameObject.AttachChildFromParent(PlayerWeapon_1);
                PlayerWeapon_1.SetWeaponAnchor(PlayerWeapon_1, AttachType.ForBattle);

                Animation anim = PlayerWeapon_1.GetComponentInChildren<Animation>();
                if (anim != null)
                {
                    // Only a weapon whose animation holds a clip named "trans" plays it; Stop
                    // first halts whatever was playing so this clip replaces it.
                    AnimationClip anicl = anim.GetClip("trans");
                    if (anicl != null)
                    {
                        anim.Stop();
                        anim.Play(anicl.name);
                    }
                }
            }
        }

        if (!findwep.battleAnchor_2.Equals("null"))
        {
            Transform anchor = PlayerChar.transform.Search(findwep.battleAnchor_2);
            if (anchor != null)
            {
                anchor.gameObject.AttachChildFromParent(PlayerWeapon_2);
                PlayerWeapon_2.SetWeaponAnchor(PlayerWeapon_2, AttachType.ForBattle);
            }
        }

        // Clips on the character are named by number, so animationNum 3 plays the clip "3".
        PlayerChar.animation.Play(findwep.animationNum.ToString());
    }
}
