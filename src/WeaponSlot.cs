/*
 * Builds and manages the player's weapon slot sets for NGUI screens. Each set is a list of card
 * components, three slots normally or nine for the great battle screen, stored in a dictionary
 * keyed by set index and filled from server slot data. The code keeps the shown set's totals, rank
 * sprite, elemental sliders, ace marker and lobby 3D weapon in step with those cards. Nearly every
 * query walks the set chosen by ShowSlotNum. When a preview card exists, it is used in place of
 * the card at the same slot index, so an equip comparison shows its result before anything is
 * equipped. SetWeaponReflash is the shared refresh point and raises OnChangeWepState last; combo
 * detection reads the same substituted view of the set.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class WeaponSlot : MonoBehaviour
{
    /// <summary>
    /// Key into SlotSetList for the set being shown and queried. MakeSlotSet initialises it and
    /// MoveNextSlotSet cycles it; almost every method indexes the dictionary with it, so it must
    /// always name an existing set.
    /// </summary>
    public int ShowSlotNum;
    public GameObject Weapon3dObject;
    public GameObject Weapon3dObject2;
    public SCENE_INFO curScene;
    public bool isDontMove;

    /// <summary>
    /// Preview card. While it is non-null, every per-set calculation uses it instead of the real
    /// card whose Slot_In_idx matches its own, leaving the real card untouched.
    /// </summary>
    WeaponCard CompareCard;
    /// <summary>
    /// GameObject that hosts CompareCard. SetCompareCard destroys it before making a new one, and
    /// DelCompareCard destroys it outright.
    /// </summary>
    GameObject CompareObjcect;

    public WeaponViewer wep_viewer;

    /// <summary>
    /// Keys are set indices 0..n-1 as created by MakeSlotSet. Each list is ordered by Slot_In_idx
    /// (SwapSlot re-sorts it), so ElementAt(i) is the card in slot i. Several methods rely on that
    /// ordering.
    /// </summary>
    public Dictionary<int, List<WeaponCard>> SlotSetList = new Dictionary<int, List<WeaponCard>>();

    /// <summary>
    /// Slots per set. CreateWeaponSlot and CreateWeaponNoneActiveSlot read it, so MakeSlotSet
    /// assigns it (3, or 9 for great battle) before creating any set.
    /// </summary>
    int maxSlotCount = 3;

    public delegate void BaseEvent();
    /// <summary>
    /// Raised at the end of every SetWeaponReflash, after the labels and sliders have been updated;
    /// a null check guards the case with no subscribers.
    /// </summary>
    public event BaseEvent OnChangeWepState;

    /// <summary>
    /// Per-slot element sliders supplied through GetSpiriteSlider. SetSpiriteSliderValueAdjust does
    /// nothing until a list with entries has been passed in.
    /// </summary>
    List<SpiritRateSlider> SlotsliderList = new List<SpiritRateSlider>();

    /// <summary>
    /// Result of the last SetComboList call. It is cleared and rebuilt on each call, never appended
    /// across calls.
    /// </summary>
    public List<ComboSkillElement> AdjustComboList = new List<ComboSkillElement>();
    /// <summary>
    /// 슬롯 설정을 해더라도 때에 따라서 이동을 할수 없게 하는 ui
    /// 에디트 sceen이나 슬롯 weapon창을 열어 놓은 상태에서만 true가 된다.
    /// </summary>
    public void setDontMove()
    {
        // Only raises the flag. Nothing in this class reads it or clears it.
        isDontMove = true;
    }

    /// <summary>
    /// 장착슬롯 생성(0, 1, 2)
    /// </summary>
    /// <param name="_slotSetNum"></param>
    public void CreateWeaponSlot(int _slotSetNum, bool isGreatBattleWep)
    {
        // Creates one set's cards. Slot i of every set is parented under the same anchor
        // "Icon_Anchor_Slot_0{i+1}", so sets overlap on screen, and HideShowSlotSetWeaponObject
        // decides which one is visible.
        List<WeaponCard> slotCreate = new List<WeaponCard>();

        for (int i = 0; i < maxSlotCount; i++)
        {
            // i = 0 gives "Icon_Anchor_Slot_01" and i = 8 gives "Icon_Anchor_Slot_09". The fixed
            // "0" prefix covers the nine great-battle slots.
            string findSlotAnchor = string.Format("Icon_Anchor_Slot_0{0}", i + 1);
            GameObject target_slotAnchor = GameObject.Find(findSlotAnchor);

            // The object is named SlotBox_{set}_{slot}; SwapSlot renames moved cards with the same
            // pattern.
            GameObject slotitem = Extensions.AddEmptyChildToParentTypeNGUI(string.Format("SlotBox_{0}_{1}", _slotSetNum, i), target_slotAnchor);
            
            if (isGreatBattleWep)
            {
                // Great-battle slots are shrunk to 90% on X and Y, with Z left at 1.
                slotitem.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
            }

            WeaponCard card = slotitem.AddComponent<WeaponCard>();

            card.Slot_In_idx = i;
            // Every card starts empty and non-ace; MakeSlotSet then fills the ones found in the
            // server data.
            card.FillOrEmpty = CardProperty.EMPTY_CARD;
            card.Ace = CardProperty.NOT_ACE_CARD;

            slotCreate.Add(card);
        }

        //card배열에 넣어준다.
        SlotSetList.Add(_slotSetNum, slotCreate);
        // Dropping the preview makes the new set read only its real cards.
        CompareCard = null;
    }

    public void GetSpiriteSlider(List<SpiritRateSlider> sliderList)
    {
        // Stores the caller's list reference. Later changes to that list are seen here.
        SlotsliderList = sliderList;
    }

    /// <summary>
    /// Pushes every card's element values into the sliders. Each card is offered to every slider,
    /// but SetSliderValue only writes to sliders whose slot matches the card. At the previewed
    /// slot, CompareCard supplies the values instead of the real card.
    /// </summary>
    public void SetSpiriteSliderValueAdjust()
    {
        // ForEach is only used to choose which card feeds the sliders for each slot position.
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    SlotsliderList.ForEach(obj =>
                    {
                        SetSliderValue(CompareCard, obj);
                    });
                }
                else
                {
                    SlotsliderList.ForEach(obj =>
                    {
                        SetSliderValue(tempCard, obj);
                    });
                }
            }
            else
            {
                SlotsliderList.ForEach(obj =>
                {
                    SetSliderValue(tempCard, obj);
                });
            }
        });

    }
    /// <summary>
    /// 속성 그래프를 보여줄것인지 결정하고 보여준다.
    /// </summary>
    /// <param name="RatingAcnchorDic"></param>
    public void ShowSliderBar(Dictionary<int, GameObject> RatingAcnchorDic)
    {
        // Toggles the rating anchor of each slot. A filled slot shows its anchor. The previewed
        // slot always shows its anchor, whatever the preview card holds. Any other slot hides it.
        // RatingAcnchorDic must have a key for every Slot_In_idx in the set, or the indexer
        // throws.
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    RatingAcnchorDic[tempCard.Slot_In_idx].SetActive(true);
                }
                else if (tempCard.FillOrEmpty == CardProperty.FILL_CARD)
                {
                    RatingAcnchorDic[tempCard.Slot_In_idx].SetActive(true);
                }
                else
                {
                    RatingAcnchorDic[tempCard.Slot_In_idx].SetActive(false);
                }
            }
            else
            {
                if (tempCard.FillOrEmpty == CardProperty.FILL_CARD)
                {
                    RatingAcnchorDic[tempCard.Slot_In_idx].SetActive(true);
                }
                else
                {
                    RatingAcnchorDic[tempCard.Slot_In_idx].SetActive(false);
                }
            }
        });
    }


    /// <summary>
    /// 현재 슬롯 set의 속성중 어떤것이 가장 높은 수치 속성인지를 검출한다.
    /// </summary>
    /// <returns>Ui에서 출력활 수 있는 속성 타입</returns>
    public SpiritType GetCurrentActiveSpirite()
    {
        // RateValue holds per-element sums and RateMaxValue the largest single value seen, both
        // indexed Fire = 0, Sunder = 1, Wind = 2. The largest single value only matters for
        // breaking ties.
        float[] RateValue = new float[3];
        float[] RateMaxValue = new float[3];
        SpiritType activeSpirite = SpiritType.None;

        // Sums the shown set, with the preview substituted, skipping empty cards.
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.FillOrEmpty != CardProperty.EMPTY_CARD)
            {
                AdjustCard.WeaponBasicInfo.spirit.ToList().ForEach(obj =>
                {

                    if (obj.Type == SpiritType.Fire)
                    {
                        RateValue[0] += obj.Value;
                        // Uses <=, so the stored maximum is replaced even by an equal value. The
                        // array starts at 0, so a maximum can only grow from zero.
                        if (RateMaxValue[0] <= obj.Value)
                        {
                            RateMaxValue[0] = obj.Value;
                        }
                    }
                    else if (obj.Type == SpiritType.Sunder)
                    {
                        RateValue[1] += obj.Value;
                        if (RateMaxValue[1] <= obj.Value)
                        {
                            RateMaxValue[1] = obj.Value;
                        }
                    }
                    else if (obj.Type == SpiritType.Wind)
                    {
                        RateValue[2] += obj.Value;
                        if (RateMaxValue[2] <= obj.Value)
                        {
                            RateMaxValue[2] = obj.Value;
                        }
                    }
                });
            }
        });

        //vip
        RateValue[0] += GPlayer.VipFireValue;
        RateValue[1] += GPlayer.VipSunderValue;
        RateValue[2] += GPlayer.VipWindValue;
        float MaxValue = RateValue.Max();

        // No weapons and no VIP bonus give a zero maximum, which reports None.
        if (MaxValue == 0) return SpiritType.None;

        // Counts how many elements share the top sum; more than one means a tie-break is needed.
        float[] EqualArray = RateValue.ToList().FindAll(obj => obj == MaxValue).ToArray();

        if (EqualArray.Count() > 1)
        {
            // Holds the element indices that share the top sum, in ascending order, padded with
            // -1. Elements not in the tie get their RateMaxValue zeroed so they cannot win the
            // comparison below.
            float[] RateValuePosArr = { -1, -1, -1 };
            int value_idx = 0;

            for (int i = 0; i < RateValue.Count(); i++)
            {
                if (RateValue[i] == MaxValue)
                {
                    RateValuePosArr[value_idx] = i;
                    value_idx++;
                }
                else
                {
                    RateMaxValue[i] = 0;
                }
            }

            // Takes the first tied element, lowest index first, whose largest single value is at
            // least every other element's. Example: Fire sums 10 from 6 and 4, Wind sums 10 from 5
            // and 5, Sunder sums 3. Positions become {0, 2, -1}, Sunder's max is set to 0, and
            // Fire wins because 6 ≥ 0 and 6 ≥ 5.
            for (int i = 0; i < RateValuePosArr.Count(); i++)
            {
                if (RateValuePosArr[i] == 0)
                {
                    if (RateMaxValue[0] >= RateMaxValue[1] &&
                        RateMaxValue[0] >= RateMaxValue[2])
                    {
                        activeSpirite = SpiritType.Fire;
                        break;
                    }
                }
                else if (RateValuePosArr[i] == 1)
                {
                    if (RateMaxValue[1] >= RateMaxValue[0] &&
                        RateMaxValue[1] >= RateMaxValue[2])
                    {
                        activeSpirite = SpiritType.Sunder;
                        break;
                    }
                }
                else if (RateValuePosArr[i] == 2)
                {
                    if (RateMaxValue[2] >= RateMaxValue[0] &&
                        RateMaxValue[2] >= RateMaxValue[1])
                    {
                        activeSpirite = SpiritType.Wind;
                        break;
                    }
                }
            }
        }
        else
        {
            // Only one sum equals the maximum here. type_idx stops advancing once it is found, so
            // it ends up holding that element's index.
            int type_idx = 0;
            RateValue.ToList().ForEach(obj =>
            {
                if (obj == MaxValue)
                {
                    if (type_idx == 0)
                        activeSpirite = SpiritType.Fire;
                    else if (type_idx == 1)
                        activeSpirite = SpiritType.Sunder;
                    else
                        activeSpirite = SpiritType.Wind;
                }
                else
                {
                    type_idx++;
                }
            });
        }

        return activeSpirite;
    }
    /// <summary>
    /// 슬롯의 장착된 무기들의 바탕 스킬속성을 slot 사용 속성에 맞게 출력한다.
    /// </summary>
    /// <param name="WepListViewList">스킬정보가 있는 게임 object들</param>
    /// <param name="currentType">슬롯이 선택하고 있는 속성에 맞는 타입</param>
    /// <param name="invenEditor"></param>
    public void SetWeaponSkillViewer(List<GameObject> WepListViewList, SpiritType currentType, InventoryEditManager invenEditor)
    {
        // Maps weapon types to icon sprite names. Types that are not listed leave the SkillIcon
        // sprite unchanged.
        Dictionary<WeaponType, string> WepIconSpriteNameDic = new Dictionary<WeaponType, string>();
        WepIconSpriteNameDic.Add(WeaponType.SWORD, "wep_sword");
        WepIconSpriteNameDic.Add(WeaponType.AXE, "wep_axe");
        WepIconSpriteNameDic.Add(WeaponType.BOW, "we_bow");
        WepIconSpriteNameDic.Add(WeaponType.GUN, "wep_gun");
        WepIconSpriteNameDic.Add(WeaponType.MACE, "wep_mace");
        WepIconSpriteNameDic.Add(WeaponType.SPEAR, "wep_spear");

        //슬롯 배열을 돌면서 체크한다.
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.FillOrEmpty == CardProperty.EMPTY_CARD)
            {
                WepListViewList[AdjustCard.Slot_In_idx].SetActive(false);
            }
            else
            {
                // The view list is indexed by Slot_In_idx, so WepListViewList needs at least as
                // many entries as the set has slots.
                AdjustCard.WeaponBasicInfo.spirit.ToList().ForEach(obj =>
                {
                    if (obj.Type == currentType)
                    {
                        WepListViewList[AdjustCard.Slot_In_idx].SetActive(true);
                        // GetComponentsInChildren includes the root transform, so the root is also
                        // checked by name, though normally it will match none of the three child
                        // names.
                        Transform[] allChildren = WepListViewList[AdjustCard.Slot_In_idx].transform.GetComponentsInChildren<Transform>();

                        foreach (Transform child in allChildren)
                        {
                            if (child.name.Equals("SkillIcon")) //아이콘 변경해 주기
                            {
                                UISprite spr = child.GetComponent<UISprite>();
                                if (WepIconSpriteNameDic.ContainsKey(AdjustCard.WeaponBasicInfo.weaponType))
                                {
                                    spr.SpriteChage(WepIconSpriteNameDic[AdjustCard.WeaponBasicInfo.weaponType]);
                                }
                            }
                            else if (child.name.Equals("SkillLabel")) //스킬 설명 변경해 주기
                            {
                                UILabel textLebel = child.GetComponent<UILabel>();

                                // A spirit with no skill shows the "no skill" text, colored as
                                // SpiritType.None.
                                if (obj.Skill != null)
                                {
                                    textLebel.text = obj.Skill.explain;
                                    textLebel.color = new Color(1, 1, 1, 1);
                                }
                                else
                                {
                                    textLebel.text = EtcTextManager.GetEtcText(InfoText.LABEL_SKILL_WINDOW_NO_HAVE_SKILL_EXPLAIN);
                                    textLebel.color = invenEditor.GetSkillColor(SpiritType.None);
                                }

                            }
                            else if (child.name.Equals("SkillName")) //스킬네임
                            {
                                UILabel SkillNameLebel = child.GetComponent<UILabel>();
                                if (obj.Skill != null)
                                {
                                    SkillNameLebel.text = obj.Skill.name;
                                    // Only a present skill gets the current element's color and an
                                    // outline; the "no skill" title clears the outline again.
                                    SkillNameLebel.color = invenEditor.GetSkillColor(currentType);
                                    SkillNameLebel.effectStyle = UILabel.Effect.Outline;
                                }
                                else
                                {
                                    SkillNameLebel.text = EtcTextManager.GetEtcText(InfoText.LABEL_SKILL_WINDOW_NO_HAVE_SKILL_TITLE);
                                    SkillNameLebel.color = invenEditor.GetSkillColor(SpiritType.None);
                                    SkillNameLebel.effectStyle = UILabel.Effect.None;
                                }

                            }
                        }
                    }
                });
            }
        });
    }

    /// <summary>
    /// 해당 속성바의 비율크기를 계산하여 UI에 출력한다.
    /// </summary>
    /// <param name="card"></param>
    /// <param name="slider"></param>
    private void SetSliderValue(WeaponCard card, SpiritRateSlider slider)
    {
        //빈 card라면 패스
        if (card.FillOrEmpty == CardProperty.EMPTY_CARD)
        {
            // An empty card never writes to its slider, so that slider keeps whatever value it had
            // before.
            return;
        }

        // The player's maximum element value is the full-scale value of the slider.
        float maxsliderScale = GPlayer.playerBasicInfoValue.MaxSpiriteValue;

        // A card only drives the sliders that belong to its own slot.
        if (card.Slot_In_idx == slider.slot)
        {
            // The spirit array is indexed by the numeric value of the slider's SpiritType, so its
            // order has to follow the enum.
            float AdjustValue = card.WeaponBasicInfo.spirit[(int)slider.type].Value;

            //Vip속성
            if (slider.type == SpiritType.Fire)
            {
                AdjustValue += GPlayer.VipFireValue;
            }
            else if (slider.type == SpiritType.Sunder)
            {
                AdjustValue += GPlayer.VipSunderValue;
            }
            else if (slider.type == SpiritType.Wind)
            {
                AdjustValue += GPlayer.VipWindValue;
            }

            // Clamps so the ratio never exceeds 1. Example: with a maximum of 100, a weapon value
            // of 70 plus a VIP bonus of 10 gives 0.8; 95 plus 10 is clamped to 100 and gives 1.0.
            if (AdjustValue > maxsliderScale)
            {
                AdjustValue = maxsliderScale;
            }
            slider.rateSlider.sliderValue = AdjustValue / maxsliderScale;
        }
    }

    /// <summary>
    /// 현재 슬롯의 상황에서 교체가 가능한지 체크한다. (교체가능이면 ui출력)
    /// </summary>
    /// <param name="card"></param>
    /// <param name="slot_Idx"></param>
    public void SetCompareCard(WeaponCard card, int slot_Idx)
    {
        // Only one preview exists at a time; the old host object is destroyed before a replacement
        // is made.
        if (CompareObjcect != null)
        {
            GameObject.DestroyObject(this.CompareObjcect);
        }
        CompareCard = null;
        GameObject compareSlot = GameObject.Find("CompareCard");

        // The preview is built under the scene object named "CompareCard" and filled as a copy of
        // the given card, so changes to the preview leave the source card alone.
        CompareObjcect = Extensions.AddEmptyChildToParentTypeNGUI("CompareCard", compareSlot);
        CompareCard = CompareObjcect.AddComponent<WeaponCard>();
        CompareCard.CopyWeaponCard(card);
        // The slot index decides which real card the preview replaces in every calculation.
        CompareCard.Slot_In_idx = slot_Idx;
        // Refreshes the labels, rank and sliders so the preview's effect shows at once.
        SetWeaponReflash();
    }

    public void ChangeCompareCard(int slot)
    {
        if (CompareCard != null)
        {
            // Moves the preview to another slot without rebuilding it. With no preview, only the
            // refresh runs.
            CompareCard.Slot_In_idx = slot;
        }
        SetWeaponReflash();
    }

    public void DelCompareCard()
    {
        // The refresh afterwards makes every total read the real cards again.
        GameObject.DestroyObject(this.CompareObjcect);
        CompareCard = null;
        SetWeaponReflash();
    }



    /// <summary>
    /// 콤보리스트중에 슬록 장착샹태와 무기정보에 맞는 콤포리스트를 출력한다,
    /// </summary>
    /// <param name="ActiveSpiriteType"></param>
    public void SetComboList(SpiritType ActiveSpiriteType)
    {
        // Rebuilds the list of combos that the shown set (with the preview substituted) satisfies.
        // A combo is added only when every one of its terms is met.
        AdjustComboList.Clear();
        DataManager.ComboinfoList.ForEach(obj =>
        {

            int reach_cnt = 0;

            //이미 체크 되어 있으면 Pass
            ComboSkillElement continueCombo = AdjustComboList.Find(add_obj => add_obj.group_idx == obj.group_idx);

            if (continueCombo != null)
            {
                return;
            }

            foreach (ComboTermByTypes ByType in obj.term.ByTypes)
            {
                //체크할 타입
                //0번이면 durr를 체크한다.
                if (ByType.comboTerm == ComboTerm.C_SKILL_USE)
                {
                    reach_cnt++;
                }
                else if (ByType.comboTerm == ComboTerm.C_WEP_INDEX)
                {
                    // A matching equipped weapon gives a count of 1 or more, so one is enough.
                    if (CheckComboTermBy_WepEquip(ByType) >= 1)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_EQUIP_WEP)
                {

                    // Count-style checks return how many cards match, and the combo's
                    // Target_WepCnt is the number required.
                    if (CheckComboTermBy_WepEquipCount(ByType) >= obj.term.Target_WepCnt)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_WEP_COST)
                {

                    if (CheckComboTermBy_WepCostSame(ByType) >= obj.term.Target_WepCnt)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_SUM_WEP_COST)
                {

                    // Total-style checks go through checkTermValue, which returns only 0 or 1, so
                    // they are compared with 1.
                    if (CheckComboTermBy_WepCostTotal(ByType) >= 1)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_WEP_GRADE)
                {
                    if (CheckComboTermBy_WepGradeSame(ByType) >= obj.term.Target_WepCnt)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_SUM_WEP_GRADE)
                {
                    if (CheckComboTermBy_WepGradeTotal(ByType) >= 1)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_SKILL_TYPE)
                {
                    // The skill-type check depends on the active element, because it reads each
                    // weapon's skill for that element only.
                    if (CheckComboTermBy_WepSkillAllSame(ByType, ActiveSpiriteType) >= obj.term.Target_WepCnt)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_LIMITED)
                {
                    if (CheckComboTermBy_WepMaxLimitedSame(ByType) >= obj.term.Target_WepCnt)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_KIRA)
                {
                    if (CheckComboTermBy_Wepkira(ByType) >= obj.term.Target_WepCnt)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_GROWING_TYPE)
                {
                    if (CheckComboTermBy_WepGrownTypeAllSame(ByType) >= obj.term.Target_WepCnt)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_WEP_TYPE)
                {
                    if (CheckComboTermBy_WepTypeAllSame(ByType) >= obj.term.Target_WepCnt)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_FIRE_ELEMENT)
                {
                    if (CheckComboTermBy_SpiriteTypeValue(ByType, SpiritType.Fire) >= 1)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_WIND_ELEMENT)
                {
                    if (CheckComboTermBy_SpiriteTypeValue(ByType, SpiritType.Wind) >= 1)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.C_THUNDER_ELEMENT)
                {
                    if (CheckComboTermBy_SpiriteTypeValue(ByType, SpiritType.Sunder) >= 1)
                    {
                        reach_cnt++;
                    }
                }
                else if (ByType.comboTerm == ComboTerm.FIRE_ELEMENT_COMBO ||
                        ByType.comboTerm == ComboTerm.WIND_ELEMENT_COMBO ||
                        ByType.comboTerm == ComboTerm.THUNDER_ELEMENT_COMBO)
                {
                    // All three element-combo terms share one check, which returns 0 unless the
                    // term's element matches the active element.
                    if (CheckComboTermBy_SpiriteOnlyCombo(ByType, ActiveSpiriteType) >= 1)
                    {
                        reach_cnt++;
                    }
                }
            }

            // A term type not handled above never adds to reach_cnt, so a combo that contains one
            // can never be added.
            int condition_cnt = obj.term.ByTypes.ToList().Count;
            if (reach_cnt >= condition_cnt)
            {
                AdjustComboList.Add(obj);
            }
        });
    }

    /// <summary>
    ///  콤보를 체크하는 각각의 함수들중 InFact로 체크하기가 난해한것들을 모아 놓은 합수이다.
    ///  해당 콤보 가 어떤속성에 대한 는적인 속성합성치를 체크한다.
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <param name="checkType"></param>
    /// <returns></returns>
    public int CheckComboTermBy_SpiriteTypeValue(ComboTermByTypes checkTerm, SpiritType checkType)
    {
        // Sums one element's value over the filled cards and passes the total to checkTermValue,
        // returning 0 or 1.
        int ret = 0;
        float totalTypeValue = 0.0f;

        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                // Reads the spirit array by the numeric SpiritType value, as SetSliderValue does.
                totalTypeValue += AdjustCard.WeaponBasicInfo.spirit[(int)checkType].Value;
            }
        });

        ret = checkTermValue(checkTerm.vaueType, checkTerm, totalTypeValue);

        return ret;
    }

    /// <summary>
    ///  콤보를 체크하는 각각의 함수들중 InFact로 체크하기가 난해한것들을 모아 놓은 합수이다.
    ///  슬록 장착되어 있는 무기들의 바탕 스킬 수치들의 합
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <param name="activeSpirite"></param>
    /// <returns></returns>
    public int CheckComboTermBy_SpiriteOnlyCombo(ComboTermByTypes checkTerm, SpiritType activeSpirite)
    {
        // Returns 0 at once when the combo's element is not the active one. Otherwise it sums the
        // active element's values over the filled cards and tests the total with checkTermValue.
        int ret = 0;
        float totalTypeValue = 0.0f;
        //활성 우선 순위 체크
        if (checkTerm.comboTerm == ComboTerm.FIRE_ELEMENT_COMBO)
        {
            if (activeSpirite != SpiritType.Fire)
                return 0;
        }
        else if (checkTerm.comboTerm == ComboTerm.THUNDER_ELEMENT_COMBO)
        {
            if (activeSpirite != SpiritType.Sunder)
                return 0;
        }
        else if (checkTerm.comboTerm == ComboTerm.WIND_ELEMENT_COMBO)
        {
            if (activeSpirite != SpiritType.Wind)
                return 0;
        }

        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                totalTypeValue += AdjustCard.WeaponBasicInfo.spirit[(int)activeSpirite].Value; //입력받은 activeSpirite만을 활용한다.
            }
        });

        ret = checkTermValue(checkTerm.vaueType, checkTerm, totalTypeValue);

        return ret;
    }

    /// <summary>
    /// 슬롯에 장착된 무기중 지정된 무기가 있는지 체크 한다.
    /// </summary>
    /// <param name="checkTerm">체크 할 조건</param>
    /// <returns></returns>
    public int CheckComboTermBy_WepEquip(ComboTermByTypes checkTerm)
    {
        // Counts filled cards whose weapon uniq_idx equals the term's compareValue. The fill check
        // is needed because empty cards still carry weapon info that gets compared.
        int ret = 0;
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.WeaponBasicInfo.uniq_idx == checkTerm.compareValue && AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                ret++;
            }
        });


        return ret;
    }

    /// <summary>
    /// 무기 장구 개수를 체크한다.
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_WepEquipCount(ComboTermByTypes checkTerm)
    {
        // Counts filled cards. The term argument is not read; SetComboList compares the count with
        // Target_WepCnt.
        int ret = 0;

        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                ret++;
            }
        });


        return ret;
    }

    /// <summary>
    /// 지정된 Cost값의 무기가 슬롯에 얼마나 장착 되어 있는지 체크한다.
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_WepCostSame(ComboTermByTypes checkTerm)
    {
        // Counts filled cards whose SpendCost equals compareValue exactly.
        int ret = 0;

        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.WeaponBasicInfo.SpendCost == checkTerm.compareValue && AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                ret++;
            }
        });


        return ret;
    }

    /// <summary>
    /// 장착된 Cost 합이 특정 숫자랑 비교
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_WepCostTotal(ComboTermByTypes checkTerm)
    {
        // Sums SpendCost over the filled cards. Example: costs 8, 12 and an empty slot give 20.
        // With compareValue 20, a "greater" term returns 1, and so does a "same" term.
        int ret = 0;
        int TotalCost = 0;

        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                TotalCost += AdjustCard.WeaponBasicInfo.SpendCost;
            }
        });


        ret = checkTermValue(checkTerm.vaueType, checkTerm, TotalCost);

        return ret;
    }

    /// <summary>
    /// 지정된 Grade값의 무기가 슬롯에 얼마나 장착 되어 있는지 체크한다.
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_WepGradeSame(ComboTermByTypes checkTerm)
    {
        // Counts filled cards whose grade, as the enum value minus 5000, equals compareValue.
        int ret = 0;
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            // Grades are compared as the enum value offset by 5000, the same offset used in the
            // grade totals below.
            int iscompareValue = (int)AdjustCard.WeaponBasicInfo.weaponGrade - 5000;
            if (iscompareValue == checkTerm.compareValue && AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                ret++;
            }
        });

        return ret;
    }

    /// <summary>
    /// 장착된 Grade 합이 특정 숫자랑 비교
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_WepGradeTotal(ComboTermByTypes checkTerm)
    {
        // Sums the offset grade values of the filled cards and tests the total with
        // checkTermValue.
        int ret = 0;
        int TotalGradeValue = 0;

        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                TotalGradeValue += ((int)AdjustCard.WeaponBasicInfo.weaponGrade - 5000);
            }
        });

        ret = checkTermValue(checkTerm.vaueType, checkTerm, TotalGradeValue);
        return ret;
    }

    /// <summary>
    /// 비교값이 형식에 맞는지 체크
    /// </summary>
    /// <param name="vaueType"></param>
    /// <param name="checkTerm"></param>
    /// <param name="compareValue"></param>
    /// <returns></returns>
    private int checkTermValue(ComboTermValueType vaueType, ComboTermByTypes checkTerm, float compareValue)
    {
        // Returns 1 when the value passes the comparison, else 0. "Greater" tests >=. Both
        // "little" types test <=, so a little-but-not-equal term also accepts equality. SAME and
        // INT test ==. Any other value type returns 0. Example: a total of 25 against 20 passes a
        // "greater" term and fails a "little" one.
        int ret = 0;
        if (vaueType == ComboTermValueType.C_TERM_GRATER)
        {
            if (compareValue >= checkTerm.compareValue)
            {
                ret++;
            }
        }
        else if (vaueType == ComboTermValueType.C_TERM_LITTLE_EQU || vaueType == ComboTermValueType.C_TERM_LITTLE)
        {
            if (compareValue <= checkTerm.compareValue)
            {
                ret++;
            }
        }
        else if (vaueType == ComboTermValueType.C_TERM_SAME || vaueType == ComboTermValueType.C_TERM_INT)
        {
            if (compareValue == checkTerm.compareValue)
            {
                ret++;
            }
        }

        return ret;
    }

    /// <summary>
    /// 지량한 value에 해당되는 type를 가진 무기는 몇개인지 체크
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_WepTypeAllSame(ComboTermByTypes checkTerm)
    {
        // Counts filled cards whose WeaponType numeric value equals compareValue truncated to an
        // int.
        int ret = 0;
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            int iscompareValue = (int)AdjustCard.WeaponBasicInfo.weaponType;
            if (iscompareValue == (int)checkTerm.compareValue && AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                ret++;
            }
        });
        return ret;
    }

    /// <summary>
    /// 슬롯에 MAX 개방 무기인지 체크
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_WepMaxLimitedSame(ComboTermByTypes checkTerm)
    {
        // Counts filled cards whose limitCount has reached the weapon's maximum limit count, which
        // depends on the card's legendry flag.
        int ret = 0;
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.limitCount >= AdjustCard.WeaponBasicInfo.GetWepMaxLimitCount(AdjustCard.legendry) && AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                ret++;
            }
        });
        return ret;
    }

    /// <summary>
    /// 슬롯에 기라 무기 있는지 체크
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_Wepkira(ComboTermByTypes checkTerm)
    {
        // Counts filled cards flagged legendry. The term argument is not read.
        int ret = 0;
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.legendry && AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                ret++;
            }
        });
        return ret;
    }

    /// <summary>
    /// 슬록내 무기들의 기본 스킬 효과 타입이 지정된값들에 몇개나 포함되어 있는지 체크
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_WepSkillAllSame(ComboTermByTypes checkTerm, SpiritType currentAdjustSpiritType)
    {
        // Returns the size of the largest group of filled cards whose skill, for the given
        // element, has the same effect type. Example: effect types 2, 2 and 5 give 2. Cards with
        // no skill for that element are left out.
        int ret = 0;
        List<SkillEffType> wepSkillTypeList = new List<SkillEffType>();

        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                // Picks the card's spirit entry for the active element; its skill can be null,
                // which is checked next.
                WepSpirit targetWeapon = AdjustCard.WeaponBasicInfo.spirit.ToList().Find(obj => obj.Type == currentAdjustSpiritType);
                if (targetWeapon.Skill != null)
                {
                    wepSkillTypeList.Add(targetWeapon.Skill.effType);
                }

            }
        });

        // Only effect-type values 1 through 11 are counted; any other value never adds to the
        // result.
        for (int skilltype = 1; skilltype < 12; skilltype++)
        {
            SkillEffType compareType = (SkillEffType)skilltype;
            int getTypecnt = wepSkillTypeList.Count(obj => obj == compareType);

            if (getTypecnt > ret)
            {
                ret = getTypecnt;
            }
        }

        return ret;
    }

    /// <summary>
    /// 무기형태 타입별 개수를 체크 (복제 무기, 공용 무기, 접목무기(기본 제외))
    /// </summary>
    /// <param name="checkTerm"></param>
    /// <returns></returns>
    public int CheckComboTermBy_WepGrownTypeAllSame(ComboTermByTypes checkTerm)
    {
        // Returns the size of the largest group of filled cards sharing a GrowthIdx of 3001, 3002
        // or 3003. Example: 3001, 3002 and 3001 give 2. Any other GrowthIdx value is not counted.
        int ret = 0;
        List<int> GrowthIdxList = new List<int>();

        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard AdjustCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    AdjustCard = CompareCard;
                }
                else
                {
                    AdjustCard = tempCard;
                }
            }
            else
            {
                AdjustCard = tempCard;
            }

            if (AdjustCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                GrowthIdxList.Add(AdjustCard.WeaponBasicInfo.GrowthIdx);
            }
        });

        for (int grow_type = 3001; grow_type < 3004; grow_type++)
        {
            int compareType = grow_type;
            int getTypecnt = GrowthIdxList.Count(obj => obj == compareType);

            if (getTypecnt > ret)
            {
                ret = getTypecnt;
            }
        }

        return ret;
    }

    //슬롯셋을 만든다.
    public void MakeSlotSet(SCENE_INFO _curScene, bool isPoweredHide, bool DontMakeIcon, bool isGreatBattleWep)
    {
        //슬롯을 만든다.
        //setCount만큼
        int setcount;

        // Great battle uses a single set of nine slots shown at index 0. Otherwise the set count
        // comes from the player's info, with three slots each, and the server's active set is
        // shown. maxSlotCount must be assigned before CreateWeaponSlot runs.
        if (isGreatBattleWep)
        {
            setcount = 1;
            maxSlotCount = 9;
            ShowSlotNum = 0;
        }
        else
        {
            setcount = GPlayer.playerBasicInfoValue.MaxSlotCount;
            maxSlotCount = 3;
            ShowSlotNum = QueryDataManager.wepSlotData.activeSlotNum;
        }

        // All sets are created first and then filled, so each server card finds its target list
        // already in place.
        for (int set_idx = 0; set_idx < setcount; set_idx++)
        {
            //슬롯 만든다.
            CreateWeaponSlot(set_idx, isGreatBattleWep);
        }

        //슬롯 리스트를 돌면서 장비를 장착한다.
        List<WeaponCard> serverslotList = QueryDataManager.wepSlotData.SlotItems;

        // Each (set, slot) pair takes the first server entry with matching set_idx and
        // Slot_In_idx. A missing entry leaves that slot as an empty card.
        for (int set_idx = 0; set_idx < setcount; set_idx++)
        {
            for (int slot_idx = 0; slot_idx < maxSlotCount; slot_idx++)
            {
                bool isActive = false;
                //서벼에서 받은 카드 정볼르 검색한다.
                WeaponCard targetslotItem = serverslotList.Find(obj => obj.set_idx == set_idx && obj.Slot_In_idx == slot_idx);

                //해당 슬롯에 card를 card셋에 넣는다.
                WeaponCard apendCard = SlotSetList[set_idx].ElementAt<WeaponCard>(slot_idx);

                if (targetslotItem == null)
                {
                    //slot card이면 빈 card로 대체한다.
                    apendCard.SetWeaponSlotEmptyCard(apendCard.gameObject, slot_idx, set_idx);
                }
                else
                {
                    if (!isPoweredHide)
                    {
                        // Only cards of the server's active set are created active, and none when
                        // isPoweredHide is set.
                        isActive = ((QueryDataManager.wepSlotData.activeSlotNum == set_idx) ? true : false);
                    }
                    else
                    {
                        isActive = false;
                    }

                    //slot card이면 일반 카드로 대체한다.

                    apendCard.SetWeaponFillSlotCard(apendCard.gameObject, slot_idx, set_idx, targetslotItem, isActive, DontMakeIcon);
                }

            }
        }

        // curScene is assigned only after all slots are filled.
        curScene = _curScene;

        //slot정보 icon 과 ui 를 Set한다.
        if (isPoweredHide == false)
            SetUIBasicInfo();
    }

    public void CreateWeaponNoneActiveSlot(int _slotSetNum)
    {

        // Like CreateWeaponSlot, but every slot goes under the "UpGradeManager" object with its
        // own UIPanel, and CompareCard is left unchanged.
        List<WeaponCard> slotCreate = new List<WeaponCard>();

        for (int i = 0; i < maxSlotCount; i++)
        {
            string str_slotAnchor = "UpGradeManager";
            GameObject target_slotAnchor = GameObject.Find(str_slotAnchor);

            GameObject slotitem = Extensions.AddEmptyChildToParentTypeNGUI(string.Format("SlotBox_{0}_{1}", _slotSetNum, i), target_slotAnchor);

            WeaponCard card = slotitem.AddComponent<WeaponCard>();
            slotitem.AddComponent<UIPanel>();

            card.Slot_In_idx = i;
            card.FillOrEmpty = CardProperty.EMPTY_CARD;
            card.Ace = CardProperty.NOT_ACE_CARD;

            slotCreate.Add(card);

        }

        //card배열에 넣어준다.
        SlotSetList.Add(_slotSetNum, slotCreate);
    }

    public void MakeSlotSetNoneActive(SCENE_INFO _curScene)
    {
        // Builds all sets with every card inactive, no icons and no UI refresh.
        MakeSlotSet(_curScene, true, true, false);
    }
    //현재 셋을 제외한 셋의 캡 출력을 Alpha 0으로 돌린다.
    private void DelAceCardMark()
    {
        // Clears the alpha of the sprites tagged ace_1 to ace_N, where N is the player's set
        // count. FindWithTag returns null if a tag has no object, so each such tagged object must
        // exist.
        string acetag = null;
        for (int set_idx = 0; set_idx < GPlayer.playerBasicInfoValue.MaxSlotCount; set_idx++)
        {
            acetag = string.Format("ace_{0}", set_idx + 1);
            UISprite acesprite = GameObject.FindWithTag(acetag).GetComponent<UISprite>();
            acesprite.alpha = 0;
        }
    }

    private void setCurrentSetAce()
    {
        // All marks are cleared first, so only the current set's marker stays visible.
        DelAceCardMark();

        string acetag = null;
        //해당 셋의 ace카드를 출력한다.
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            // An ace flag on an empty card shows no marker.
            if (tempCard.Ace == CardProperty.ACE_CARD && tempCard.FillOrEmpty == CardProperty.FILL_CARD)
            {
                //출력을 한다.
                acetag = string.Format("ace_{0}", tempCard.Slot_In_idx + 1);
                UISprite acesprite = GameObject.FindWithTag(acetag).GetComponent<UISprite>();
                acesprite.alpha = 1;
            }
        });
    }

    /// <summary>
    /// 슬롯 레이팅 합계를 계산하여 슬롯에 대한 등급을 출력한다.
    /// </summary>
    /// <returns></returns>
    public string GetCurrentSetWeaponRank()
    {
        // Sums Atk and HP over the set, with the preview substituted, plus a grade bonus. The
        // total is mapped to a grade name through descending thresholds.
        string[] grade = { "f", "f+", "e", "e+", "d", "d+", "c", "c+", "b", "b+", "a", "a+", "s", "ss" };
        int rankscore = 0;

        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            WeaponCard CalcCard = null;

            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    CalcCard = CompareCard;
                    rankscore += (CalcCard.Atk + CalcCard.HP);
                    // The grade bonus is added only for a card with weapon info and a positive
                    // uniq_idx. It is the BaseGradeScore of the first WeaponBaseList entry with
                    // the same weaponGrade.
                    if (CalcCard.WeaponBasicInfo != null && CalcCard.uniq_idx > 0)
                    {
                        rankscore += WeaponManager.Instance.WeaponBaseList.Find(find_obj => find_obj.weaponGrade == CalcCard.WeaponBasicInfo.weaponGrade).BaseGradeScore;
                    }
                }
                else
                {
                    CalcCard = tempCard;
                    rankscore += (CalcCard.Atk + CalcCard.HP);
                    if (CalcCard.WeaponBasicInfo != null && CalcCard.uniq_idx > 0)
                    {
                        rankscore += WeaponManager.Instance.WeaponBaseList.Find(find_obj => find_obj.weaponGrade == CalcCard.WeaponBasicInfo.weaponGrade).BaseGradeScore;
                    }
                }
            }
            else
            {
                CalcCard = tempCard;
                rankscore += (CalcCard.Atk + CalcCard.HP);
                if (CalcCard.WeaponBasicInfo != null && CalcCard.uniq_idx > 0)
                {
                    rankscore += WeaponManager.Instance.WeaponBaseList.Find(find_obj => find_obj.weaponGrade == CalcCard.WeaponBasicInfo.weaponGrade).BaseGradeScore;
                }
            }
        });

        // Thresholds run from highest to lowest and pair with grade read from the end, so index i
        // gives grade[13 - i]. Example: 50000 first clears 44804 at i = 8 and gives "d+". 434345
        // or more gives "ss", and 0 gives "f".
        int[] standard_idx = { 434345, 349177, 275611, 213546, 162381, 121153, 88673, 63653, 44804, 30917, 20911, 13860, 9000, 0 };

        string sernum = null;
        for (int i = 0; i < grade.Length; i++)
        {
            // A negative score clears no threshold and returns null.
            if (rankscore >= standard_idx[i])
            {
                sernum = grade[grade.Length - (i + 1)];
                break;
            }
        }

        return sernum;
    }

    public void setUIGradeSpr()
    {
        GameObject gradeObj = GameObject.FindWithTag("UI_Grade");
        if (gradeObj != null)
        {
            UISprite spr = gradeObj.GetComponent<UISprite>();

            // The computed grade is also stored in GPlayer.MyGrade, so other screens read the last
            // value set here.
            spr.spriteName = GetCurrentSetWeaponRank();
            GPlayer.MyGrade = spr.spriteName;

            spr.SpriteChage(spr.spriteName);
        }
    }

    /// <summary>
    /// 현제 장착중인 슬롯의 모든 체력을 합친다.
    /// </summary>
    /// <returns>합친 체력값</returns>
    public int GetCurrentSetHp()
    {
        // Every card in the set is summed whether filled or not, so the total relies on the HP an
        // empty card carries.
        int total_Hp = 0;
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    total_Hp += CompareCard.HP;
                }
                else
                {
                    total_Hp += tempCard.HP;
                }
            }
            else
            {
                total_Hp += tempCard.HP;
            }
        });


        return total_Hp;
    }

    /// <summary>
    /// 현제 장착중인 슬롯의 공격력을 모두 합친다.
    /// </summary>
    /// <returns>합친 공격력 값</returns>
    public int GetCurrentSetAtk()
    {
        // Sums Atk the same way as the HP total, with the preview substituted and without a fill
        // check.
        int total_atk = 0;
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    total_atk += CompareCard.Atk;
                }
                else
                {
                    total_atk += tempCard.Atk;
                }
            }
            else
            {
                total_atk += tempCard.Atk;
            }
        });


        return total_atk;
    }

    /// <summary>
    /// 현재 장착된 슬롯의 코스트 값을 합산한다.
    /// </summary>
    /// <returns>합산된 코스트 값 </returns>
    public int GetCurrentSetWeaponCost()
    {
        // Sums Cost the same way, with no fill check.
        int total_cost = 0;
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    total_cost += CompareCard.Cost;
                }
                else
                {
                    total_cost += tempCard.Cost;
                }
            }
            else
            {
                total_cost += tempCard.Cost;
            }
        });
        return total_cost;
    }

    /// <summary>
    /// 현재 장착된 슬롯 등급값을 합산한다.
    /// </summary>
    /// <returns>합산된 등급 값 </returns>
    public int GetCurrentSetWeaponGrade()
    {
        // Unlike the HP, attack and cost totals, this sum skips empty cards and cards whose grade
        // enum value is 0. The rest add their grade minus 5000.
        int total_grade = 0;
        SlotSetList[ShowSlotNum].ForEach(tempCard =>
        {
            if (CompareCard != null)
            {
                if (tempCard.Slot_In_idx == CompareCard.Slot_In_idx)
                {
                    if ((int)CompareCard.WeaponBasicInfo.weaponGrade != 0 && CompareCard.FillOrEmpty != CardProperty.EMPTY_CARD)
                        total_grade += (int)CompareCard.WeaponBasicInfo.weaponGrade - 5000;

                }
                else
                {
                    if ((int)tempCard.WeaponBasicInfo.weaponGrade != 0 && tempCard.FillOrEmpty != CardProperty.EMPTY_CARD)
                        total_grade += (int)tempCard.WeaponBasicInfo.weaponGrade - 5000;
                }
            }
            else if ((int)tempCard.WeaponBasicInfo.weaponGrade != 0 && tempCard.FillOrEmpty != CardProperty.EMPTY_CARD)
                total_grade += (int)tempCard.WeaponBasicInfo.weaponGrade - 5000;

        });
        return total_grade;
    }

    //셋의 번호를 표시해 준다.
    private void ChangeSetNumberSprite()
    {
        GameObject slot_number = GameObject.FindWithTag("BT_set_number");

        if (slot_number != null)
        {
            UISprite spr = slot_number.GetComponent<UISprite>();
            // Picks one of three sprite names by the index of the shown set.
            string[] slotnumArray = { "1stwep", "2ndwep", "3rdwep" };

            spr.spriteName = slotnumArray[ShowSlotNum];
            spr.MarkAsChanged();
            spr.MakePixelPerfect();
        }
    }

    private void UISetCurrentSetHp()
    {
        GameObject HpObj = GameObject.FindWithTag("UI_Hp_Label");

        if (HpObj != null)
        {
            UILabel HpLabel = HpObj.GetComponent<UILabel>();
            HpLabel.text = this.GetCurrentSetHp().ToString();
        }
    }

    private void UISetCurrentSetAtk()
    {
        GameObject atkObj = GameObject.FindWithTag("UI_Atk_Label");

        if (atkObj != null)
        {
            UILabel atkLabel = atkObj.GetComponent<UILabel>();
            atkLabel.text = this.GetCurrentSetAtk().ToString();
        }
    }

    private void UISetCurrentSetCost()
    {
        GameObject costWeaponObj = GameObject.FindWithTag("UI_Cost_Weapon_Label");

        if (costWeaponObj != null)
        {
            UILabel costWeaponLabel = costWeaponObj.GetComponent<UILabel>();
            costWeaponLabel.text = this.GetCurrentSetWeaponCost().ToString();

            // On the great battle weapon screen, the cost label turns red once the set's cost
            // exceeds the configured maximum, and white otherwise.
            if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.GREATBATTLE_WEP_SCENE)
            {
                if (GetCurrentSetWeaponCost() > QueryDataManager.gbWepBakingInfo.maxcost)
                {
                    costWeaponLabel.color = Color.red;
                }
                else
                {
                    costWeaponLabel.color = Color.white;
                }
            }
        }

        GameObject costPlayerObj = GameObject.FindWithTag("UI_Cost_Player_Label");

        if (costPlayerObj != null)
        {
            UILabel costPlayerLabel = costPlayerObj.GetComponent<UILabel>();
            costPlayerLabel.text = GPlayer.CurrentMaxSoul.ToString();
        }

        GameObject starObj = GameObject.Find("Star_num1");
        if (starObj != null)
        {
            UILabel starLabel = starObj.GetComponent<UILabel>();
            // The label named "Star_num1" shows the offset grade total from
            // GetCurrentSetWeaponGrade.
            starLabel.text = this.GetCurrentSetWeaponGrade().ToString();
        }
    }

    private void UISetPlayerLevel()
    {

        // The inventory edit screen hides the level label and mark; other screens write the player
        // level into the label.
        if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.INVENTROYEDIT)
        {
            GameObject gradeObj = GameObject.FindWithTag("UI_Level_Label");
            if (gradeObj != null)
            {
                gradeObj.SetActive(false);
            }
            GameObject gradeMarkObj = GameObject.FindWithTag("UI_Level_Mark");
            if (gradeMarkObj != null)
            {
                gradeMarkObj.SetActive(false);
            }
        }
        else
        {
            GameObject gradeObj = GameObject.FindWithTag("UI_Level_Label");
            if (gradeObj != null)
            {
                UILabel gradeLabel = gradeObj.GetComponent<UILabel>();
                gradeLabel.text = GPlayer.CurrentLevel.ToString();
            }
        }

    }

    private void UISetFriendCount()
    {
        GameObject curFriendObj = GameObject.FindWithTag("UI_CurFriend_Cnt");

        if (curFriendObj != null)
        {
            UILabel curFriendCntLabel = curFriendObj.GetComponent<UILabel>();
            curFriendCntLabel.text = GPlayer.CurrentFriendCnt.ToString();
        }

        GameObject curMaxFriendObj = GameObject.FindWithTag("UI_MaxFriend_Cnt");

        if (curMaxFriendObj != null)
        {
            UILabel curMaxFriendCntLabel = curMaxFriendObj.GetComponent<UILabel>();
            curMaxFriendCntLabel.text = GPlayer.CurrentMaxFriendCnt.ToString();
        }
    }

    //슬롯셋을 Show, Hide
    private void HideShowSlotSetWeaponObject(int set_num, bool isShow)
    {
        // Toggles only the first child under each card's object. Card objects with no children are
        // skipped.
        SlotSetList[set_num].ForEach(tempCard =>
            {
                if (tempCard.transform.childCount > 0)
                {
                    Transform oTr = tempCard.transform.GetChild(0);

                    if (oTr != null)
                    {
                        oTr.gameObject.SetActive(isShow);
                    }
                }
            });
    }

    //Ace Slot Set을 변경시켜 준다.
    public void MoveNextSlotSet()
    {
        // Cycles through the sets and wraps at the player's set count. Example: with three sets, 2
        // goes back to 0.
        ShowSlotNum++;

        if (ShowSlotNum >= GPlayer.playerBasicInfoValue.MaxSlotCount)
            ShowSlotNum = 0;

        // Shows the new set's children and hides every other set's, because all sets share the
        // same slot anchors.
        for (int set_num = 0; set_num < SlotSetList.Count; set_num++)
        {
            if (set_num == ShowSlotNum)
            {
                HideShowSlotSetWeaponObject(set_num, true);
            }
            else
            {
                HideShowSlotSetWeaponObject(set_num, false);
            }
        }

        SetUIBasicInfo();
    }

    /// <summary>
    /// Full refresh for a newly shown set: set number sprite, ace marker, totals and sliders, lobby
    /// weapon, then level and friend counts.
    /// </summary>
    public void SetUIBasicInfo()
    {
        ChangeSetNumberSprite();
        setCurrentSetAce();
        SetWeaponReflash();
        Change3DSlotWeapon(false);
        UISetPlayerLevel();
        UISetFriendCount();
    }

    /// <summary>
    /// 저장된 ui 평점 정보를 출력한다.
    /// </summary>
    public void SetWeaponReflash()
    {
        // The grade, HP, cost and attack labels and the sliders are refreshed before subscribers
        // are notified, so a handler sees updated values.
        setUIGradeSpr();
        UISetCurrentSetHp();
        UISetCurrentSetCost();
        UISetCurrentSetAtk();
        SetSpiriteSliderValueAdjust();

        if (OnChangeWepState != null)
            OnChangeWepState();
    }

    /// <summary>
    /// 로비 메인화면의 캐릭터에 장비를 장착한다.
    /// </summary>
    /// <param name="isWepViewAceBtn">장비명 viewer의 버튼이 눌렸는지 여부</param>
    public void Change3DSlotWeapon(bool isWepViewAceBtn)
    {
        // The 3D weapon only exists in the main lobby; other scenes return before anything is
        // destroyed.
        if (SceneManager.GetCurrentSceneInfo() != SCENE_INFO.MAIN_LOBBY)
        {
            return;
        }

        // The shown set's ace card decides which weapon the lobby character holds.
        WeaponCard card = SlotSetList[ShowSlotNum].Find(obj => obj.Ace == CardProperty.ACE_CARD);
        // Both current 3D objects are destroyed before loading; the callbacks below store the
        // newly loaded objects back into the two fields.
        GameObject.DestroyObject(this.Weapon3dObject);
        GameObject.DestroyObject(this.Weapon3dObject2);

        if (card != null)
        {
            // The ace weapon's two bundles are unloaded before being loaded again.
            AssetBundleLoader.Instance.UnLoad(card.WeaponBasicInfo.Wep3DName, true);
            AssetBundleLoader.Instance.UnLoad(card.WeaponBasicInfo.Wep3DName_2, true);

            var legendry = card.legendry;

            LoadAB.Instance.Set2DCharWepAB(card.WeaponBasicInfo, card.LV, legendry, Weapon3dObject, (obj) => { Weapon3dObject = obj; });
            LoadAB.Instance.Set2DCharWepSubAB(card.WeaponBasicInfo, card.LV, legendry, Weapon3dObject2, (obj) => { Weapon3dObject2 = obj; });

            // An open weapon viewer is switched to the new ace.
            if (wep_viewer.isShow)
            {
                wep_viewer.SetAceViewWeapon(card, isWepViewAceBtn);
            }
        }
        else
        {
            // With no ace card, the character body is set from the first weapon id returned for
            // the argument 2.
            int[] items = WeaponManager.Instance.getWeaponInfoArray(2);
            Weapon wInfo = WeaponManager.Instance.getWeaponInfo(items[0]);

            LoadAB.SetCharBodyDic(wInfo);
        }
    }

    public WeaponCard getAceCard()
    {

        // Returns null when the shown set has no ace card.
        WeaponCard target_card = SlotSetList[ShowSlotNum].Find(obj => obj.Ace == CardProperty.ACE_CARD);

        return target_card;
    }

    public WeaponCard getAceCard(int TargetSet)
    {
        // Same as above for a chosen set. The key must exist in SlotSetList or the indexer throws.
        WeaponCard target_card = SlotSetList[TargetSet].Find(obj => obj.Ace == CardProperty.ACE_CARD);

        return target_card;
    }

    /// <summary>
    /// 슬롯 위치의 카드를 찾아온다.
    /// </summary>
    /// <param name="inSlotNum"></param>
    /// <returns></returns>
    public WeaponCard getCard(int inSlotNum)
    {
        // Positional lookup; correct only while the list stays sorted by Slot_In_idx.
        return SlotSetList[ShowSlotNum].ElementAt(inSlotNum);
    }

    //ace Slot 변경 이후 3d objcet Weapon 변경, Weapon Setting
    public void SetChangeSetAce(int inSlotNum, bool isWepViewAceBtn)
    {
        //해당 set의 해당 slot카드를 검증해서 card가 없으면 return
        if (SlotSetList[ShowSlotNum].ElementAt(inSlotNum).FillOrEmpty == CardProperty.EMPTY_CARD)
            return;

        WeaponCard org_card = SlotSetList[ShowSlotNum].Find(obj => obj.Ace == CardProperty.ACE_CARD);

        // Selecting the slot that is already ace changes nothing.
        if (org_card.Slot_In_idx == inSlotNum)
            return;

        //해당 위치를 제외한 slot을 모두 Not_ace로 변환
        org_card.Ace = CardProperty.NOT_ACE_CARD;

        //해당 slot 카드만 ace로 설정
        SlotSetList[ShowSlotNum].ElementAt(inSlotNum).Ace = CardProperty.ACE_CARD;

        // The marker and 3D weapon are refreshed only after the flags have moved, so both read the
        // new ace.
        setCurrentSetAce();

        Change3DSlotWeapon(isWepViewAceBtn);
    }

    #region Slotbottun Method
    /// <summary>
    /// 버튼 등록시켜준다.
    /// </summary>
    public void RegistSlotBtn()
    {
        //조건 체크
        GameObject target_btn = GameObject.Find("Icon_Anchor_Slot_01");

        if (target_btn != null)
        {
            // Only the first three anchors are registered here, though BtnRunAction recognises
            // names up to Icon_Anchor_Slot_09.
            UIEventListener.Get(target_btn).onPress += new UIEventListener.BoolDelegate(BtnRunAction);
        }

        target_btn = GameObject.Find("Icon_Anchor_Slot_02");
        if (target_btn != null)
        {
            UIEventListener.Get(target_btn).onPress += new UIEventListener.BoolDelegate(BtnRunAction);
        }

        target_btn = GameObject.Find("Icon_Anchor_Slot_03");
        if (target_btn != null)
        {
            UIEventListener.Get(target_btn).onPress += new UIEventListener.BoolDelegate(BtnRunAction);
        }
    }

    private void BtnRunAction(GameObject go, bool isPress)
    {
        // Acts on press down only; the release event is ignored.
        if (isPress == false) return;
        int slot_num = 0;

        // Maps the anchor name to a slot index. A name that matches none keeps the default of slot
        // 0.
        if (go.name.Equals("Icon_Anchor_Slot_01"))
        {
            slot_num = 0;
        }
        else if (go.name.Equals("Icon_Anchor_Slot_02"))
        {
            slot_num = 1;
        }
        else if (go.name.Equals("Icon_Anchor_Slot_03"))
        {
            slot_num = 2;
        }
        else if (go.name.Equals("Icon_Anchor_Slot_04"))
        {
            slot_num = 3;
        }
        else if (go.name.Equals("Icon_Anchor_Slot_05"))
        {
            slot_num = 4;
        }
        else if (go.name.Equals("Icon_Anchor_Slot_06"))
        {
            slot_num = 5;
        }
        else if (go.name.Equals("Icon_Anchor_Slot_07"))
        {
            slot_num = 6;
        }
        else if (go.name.Equals("Icon_Anchor_Slot_08"))
        {
            slot_num = 7;
        }
        else if (go.name.Equals("Icon_Anchor_Slot_09"))
        {
            slot_num = 8;
        }

        WeaponCard target_card = SlotSetList[ShowSlotNum].Find(temp => temp.Slot_In_idx == slot_num);

        // Only a card with a nonzero uniq_idx opens the viewer. If the viewer is closed, a sound
        // plays and it opens. If it is already open, it switches to the pressed card.
        if (target_card != null && target_card.uniq_idx != 0)
        {
            if (!wep_viewer.isShow)
            {
                AudioController.PlayEx(SoundNameExtern.get_item_b);
                wep_viewer.wepViewer(target_card, false);
            }
            else
            {
                wep_viewer.MakeViewWeapon(target_card);
            }
        }
    }
    #endregion

    //ace card가 제거될 경우 다음 셋의 스카드를 가지고 와서 ace으로 만든다.
    private void MoveNextAceCard(int curslot_idx)
    {
        // Hands the ace role over only when the card being removed is the ace.
        if (SlotSetList[ShowSlotNum].ElementAt(curslot_idx).Ace == CardProperty.ACE_CARD)
        {
            List<WeaponCard> fillList = SlotSetList[ShowSlotNum].FindAll(obj => obj.FillOrEmpty == CardProperty.FILL_CARD);

            DelAceCardMark();

            // The card being removed is still in fillList, so a count above 1 means another filled
            // card exists. The first such card in slot order becomes ace. If none remains, the
            // marks stay cleared.
            if (fillList.Count > 1)
            {
                foreach (WeaponCard tempCard in fillList)
                {
                    if (tempCard.Slot_In_idx != curslot_idx)
                    {
                        // Passing true tells Change3DSlotWeapon the change came from the viewer's
                        // ace button.
                        SetChangeSetAce(tempCard.Slot_In_idx, true);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 슬롯 카드 위치 변경
    /// </summary>
    /// <param name="fromCard"></param>
    /// <param name="toCard"></param>
    public void SwapSlot(WeaponCard fromCard, WeaponCard toCard)
    {
        // Swaps the two cards' slot indices and parents, renames each to match its new slot, and
        // re-sorts the list so positional lookups keep matching Slot_In_idx. The names use
        // ShowSlotNum, so both cards are expected to belong to the shown set.
        int fromSlotIdx = fromCard.Slot_In_idx;

        fromCard.Slot_In_idx = toCard.Slot_In_idx;
        toCard.Slot_In_idx = fromSlotIdx;

        GameObject toCardParent = toCard.transform.parent.gameObject;
        GameObject fromCardParent = fromCard.transform.parent.gameObject;

        //SlotBox_0_0 fromCard 일때
        toCardParent.AttachChildFromParent(fromCard.gameObject);


        fromCard.gameObject.name = string.Format("SlotBox_{0}_{1}", ShowSlotNum, fromCard.Slot_In_idx);

        fromCardParent.AttachChildFromParent(toCard.gameObject);

        toCard.gameObject.name = string.Format("SlotBox_{0}_{1}", ShowSlotNum, toCard.Slot_In_idx);

        setCurrentSetAce();
        // Sorting must follow the index swap; without it, ElementAt and GetSlotCard would return
        // the card that used to sit in a slot.
        SlotSetList[ShowSlotNum].Sort((x, y) => x.Slot_In_idx.CompareTo(y.Slot_In_idx));
    }

    /// <summary>
    /// SlotNum에 해당하는 슬롯의 카드를 얻어온다.
    /// </summary>
    /// <param name="slot_num"></param>
    /// <returns></returns>
    public WeaponCard GetSlotCard(int slot_num)
    {
        // Positional lookup, relying on the same Slot_In_idx ordering as getCard.
        return SlotSetList[ShowSlotNum].ElementAt<WeaponCard>(slot_num);
    }

    /// <summary>
    /// 슬롯 카드 삭제
    /// </summary>
    /// <param name="dropCard"></param>
    public void DeleteSlotItem(WeaponCard dropCard)
    {
        // The ace handover runs before the card is destroyed, so the card is still counted as
        // filled and its ace flag can still be read.
        MoveNextAceCard(dropCard.Slot_In_idx);
        SlotSetList[ShowSlotNum].ElementAt<WeaponCard>(dropCard.Slot_In_idx).DestoryCard();
        //card 재정비 해준다.

        SetWeaponReflash();
    }

    public int EquipWeaponCard(WeaponCard Equip_card, int TargetSlot, ref int DropCardServerUniqueIdx, bool EnableMsg)
    {
        // Returns 3 if the weapon is already in the shown set, 4 if it is in another set, and
        // otherwise 10 after equipping. In the first two cases a warning popup appears only when
        // EnableMsg is set. DropCardServerUniqueIdx receives the wepKey of a replaced card, or -1
        // when the target slot was empty.
        List<WeaponCard> emptyList = new List<WeaponCard>();

        SlotSetList[ShowSlotNum].ForEach(slotCard =>
        {
            if (slotCard.FillOrEmpty == CardProperty.EMPTY_CARD)
            {
                emptyList.Add(slotCard);
            }
        });

        //장착가능 체크 및 ace 값 세팅
        int checkequip = this.CheckEquipAble(Equip_card);

        if (checkequip == 3)
        {
            if (EnableMsg)
            {
                GameObject msgPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
                msgPop.GetComponent<MsgPop>().setMessage(EtcTextManager.GetEtcText(InfoText.SAME_WEAPON_EQUIP), MSG_POP_TYPE.Warning);                
            }
            return 3;
        }
        else if (checkequip == 4)
        {
            if (EnableMsg)
            {
                GameObject msgPop = Extensions.AddChildToParentTypeNGUI("Prefabs/Pops/MsgPopupWindow", PopUpSeq.seq_1, true);
                msgPop.GetComponent<MsgPop>().setMessage(EtcTextManager.GetEtcText(InfoText.OTHER_SET_EQUIP), MSG_POP_TYPE.Warning);                
            }
            return 4;
        }

        CardProperty toAceValue = CardProperty.NOT_ACE_CARD;
        //장착할곳이 첫번째이면 무조건 ACE카드가 된다 강제하진 않는다.

        if (emptyList.Count >= SlotSetList[ShowSlotNum].Count)
        {
            toAceValue = CardProperty.ACE_CARD;
        }
        Equip_card.Ace = toAceValue;
        int _DropCardwepKey = -1;

        //드래그 드롭중 타겟 슬롯이 비어있지 않다면 드랍아이템을 설정하여준다.
        SlotSetList[ShowSlotNum].ForEach(slotCard =>
        {
            if (slotCard.Slot_In_idx == TargetSlot)
            {
                // A replaced card passes its ace flag to the new weapon and is destroyed before
                // the slot is refilled.
                if (slotCard.FillOrEmpty == CardProperty.FILL_CARD)
                {
                    _DropCardwepKey = slotCard.wepKey;
                    Equip_card.Ace = slotCard.Ace;
                    slotCard.DestoryCard();
                }

                // The target slot is filled in place, under the shown set's index and as an active
                // card.
                slotCard.SetWeaponFillSlotCard(slotCard.gameObject, slotCard.Slot_In_idx, ShowSlotNum, Equip_card, true, false);
            }
        });

        DropCardServerUniqueIdx = _DropCardwepKey;

        return 10;
    }

    /// <summary>
    /// Checks one weapon by uniq_idx: 3 if it is in the shown set, 4 if it is in any other set, 0
    /// if equipping is allowed. The shown set is checked first, so a weapon found in both reports
    /// 3.
    /// </summary>
    public int CheckEquipAble(WeaponCard Equip_card)
    {
        //장착 가능한 카드
        List<WeaponCard> EquipAbleList = new List<WeaponCard>();

        //체크할 무기가 현재 장착되고 있는지 체크
        bool isCurSetEquiped = false;
        SlotSetList[ShowSlotNum].ForEach(slotCard =>
        {
            if (slotCard.uniq_idx == Equip_card.uniq_idx)
            {
                isCurSetEquiped = true;
            }
        });

        //현재 장비중이라면 불가능
        if (isCurSetEquiped)
        {
            return 3;
        }

        bool isOtherSetEquiped = false;
        //각 셋마다 체크하여 1개라도 장비중이라면 장비 못하는 상태
        for (int setcount = 0; setcount < SlotSetList.Count; setcount++)
        {
            // Once another set is found to hold the weapon, the remaining sets are skipped. Set
            // keys are assumed to run 0..Count-1, as MakeSlotSet creates them.
            if (setcount == ShowSlotNum || isOtherSetEquiped)
                continue;

            SlotSetList[setcount].ForEach(slotCard =>
            {
                if (slotCard.uniq_idx == Equip_card.uniq_idx)
                {
                    isOtherSetEquiped = true;
                }
            });
        }

        //다른 셋팅 장비중이라면 장비 불가능
        if (isOtherSetEquiped)
        {
            return 4;
        }

        return 0;
    }
}
