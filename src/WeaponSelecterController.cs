/*
 * Lets the player drag the weapon selector body from the inventory editor onto a slot. Press-down
 * records where the selector started; the first drag event only hides its visuals and the rating
 * slider, and later drag events move it with the touch. On release after a drag, Drop raycasts at
 * the touch point, returns the selector to its start and either removes it, if no slot was hit, or
 * attaches it to the slot number taken from the collider name. A click without a drag equips the
 * weapon instead, and SetTutorialMove limits drops to one target slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class WeaponSelecterController : MonoBehaviour
{

    #region Members

    public GameObject InvenEditerObj;
    /// <summary>
    /// While set, clicks are ignored and Drop accepts only TutorialMoveTargetSlot.
    /// </summary>
    private bool isTutorialMoveSlot = false;
    private int TutorialMoveTargetSlot;
    InventoryEditManager invenEditer;

    /// <summary>
    /// Cleared on press-down and set by the first drag event, so a release after dragging skips
    /// OnClick.
    /// </summary>
    bool mIsDragging = false;
    GameObject HitCardObject;
    /// <summary>
    /// World and local positions at press time; Drop puts the selector back there before acting.
    /// </summary>
    Vector3 hitCardoriginalPos = Vector3.zero;

    Vector3 hitCardoriginalLocalPos = Vector3.zero;
    /// <summary>
    /// Both hold the selector's position at press time; OnDrag offsets from them.
    /// </summary>
    Vector3 mDragStartPosition;
    Vector3 mStartPosition;
    WeaponSlot weaponslot;

    #endregion

    #region Methods

    void Start()
    {
        invenEditer = InvenEditerObj.GetComponent<InventoryEditManager>();
        weaponslot = InvenEditerObj.GetComponent<WeaponSlot>();
    }


    /// <summary>
    /// Equips only on a plain click: not after a drag and not during the tutorial move.
    /// </summary>
    void OnClick()
    {
        if (!mIsDragging && !isTutorialMoveSlot)
        {
            invenEditer.SlotEquipWeapon();
        }
    }

    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            mIsDragging = false;
            Ray inRay = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
            float distance = 0.0f;
            Vector3 hitPosition = inRay.GetPoint(distance);
            RaycastHit[] rayHits = Physics.RaycastAll(hitPosition, this.transform.forward, 100f);
            // The dragged object is always the inventory editor's selector body.
            HitCardObject = invenEditer.WepSelecterBody;
            mDragStartPosition = invenEditer.WepSelecterBody.transform.position;
            mStartPosition = HitCardObject.transform.position;
            hitCardoriginalPos = HitCardObject.transform.position;
            hitCardoriginalLocalPos = HitCardObject.transform.localPosition;

        }
        else
        {
            if (mIsDragging)
            {
                Drop();
            }
        }
    }


    /// <summary>
    /// Reads what lies under the release point, resets the selector's position and visuals, then
    /// acts only if the tutorial rule allows the drop.
    /// </summary>
    void Drop()
    {

        Ray inRay = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        float distance = 0.0f;
        Vector3 hitPosition = inRay.GetPoint(distance);
        RaycastHit[] rayHits = Physics.RaycastAll(hitPosition, this.transform.forward, 100f);

        int dropSlot = -1;
        // Stays true unless a collider whose name contains "SetSlot" is hit; true leads to
        // removing the selector.
        bool isDropInSlot = true;
        List<WeaponCard> hitCardList = new List<WeaponCard>();
        bool isOkToMoveToTarget = true;
        foreach (var rayHit in rayHits)
        {


            string hitName = rayHit.collider.name;
            if (hitName.Contains("SetSlot"))
            {
                isDropInSlot = false;
                string[] splitStr = rayHit.collider.name.Split('_');
                // The slot number is the text after the first underscore, e.g. "SetSlot_3" gives
                // 3.
                dropSlot = Convert.ToInt32(splitStr[1]);
            }
            else if (hitName.Contains("icon"))
            {
                // Weapon cards are read from the parent of a hit collider whose name contains
                // "icon".
                WeaponCard CardHit = rayHit.collider.transform.parent.GetComponent<WeaponCard>();
                hitCardList.Add(CardHit);
            }
        }



        // The position is restored before any branch, so a rejected drop still leaves the selector
        // where it began.
        HitCardObject.transform.position = hitCardoriginalPos;
        HitCardObject.transform.localPosition = hitCardoriginalLocalPos;
        Transform background = HitCardObject.transform.Search("WepSelecterBackground");
        if (background != null)
        {
            background.gameObject.SetActive(true);
        }




        Transform slotSprite = HitCardObject.transform.Search("WepSelecterSprite");
        if (slotSprite != null)
        {

            slotSprite.GetComponent<UISprite>().alpha = 1;
            UISprite sprite = slotSprite.GetComponent<UISprite>();
            // The blinking tween is turned back on unless the sprite is "NotAble".
            if (!sprite.spriteName.Equals("NotAble"))
            {
                slotSprite.GetComponent<TweenAlpha>().enabled = true;
            }
        }


        if (isTutorialMoveSlot)
        {
            // In the tutorial only a drop on the target slot is accepted; otherwise nothing else
            // happens and tutorial mode stays on.
            if (isDropInSlot || dropSlot != TutorialMoveTargetSlot)
            {
                isOkToMoveToTarget = false;
            }
        }


        if (isOkToMoveToTarget)
        {
            if (isDropInSlot)//패키지인벤으로 이동
            {
                invenEditer.DestoryWepSelecter();
                initValues();
                if (invenEditer.isShowSkillPop)
                {
                    invenEditer.AutoShowRateSlider();
                }

            }
            else if (!isDropInSlot)//슬롯으로 이동
            {

                // With zero or one card hit the selector attaches; with two or more it attaches
                // only if the first two lie in different slots. Only this first branch completes
                // the tutorial step.
                if (hitCardList.Count <= 1)
                {
                    invenEditer.WepSelecterAttachSlot(dropSlot);
                    weaponslot.ChangeCompareCard(dropSlot);


                    if (isTutorialMoveSlot)
                    {

                        TutorialManager.Instance.DonePointAction();
                        isTutorialMoveSlot = false;
                    }
                }
                else if (hitCardList.Count > 1 && hitCardList[0].Slot_In_idx != hitCardList[1].Slot_In_idx)
                {
                    invenEditer.WepSelecterAttachSlot(dropSlot);
                    weaponslot.ChangeCompareCard(dropSlot);
                }




                // Runs whether or not a slot was attached, so the next drag starts from a fresh
                // press.
                initValues();
                if (invenEditer.isShowSkillPop)
                {
                    invenEditer.AutoShowRateSlider();
                }
            }

        }
    }


    /// <summary>
    /// With HitCardObject null, OnDrag does nothing until the next press-down sets it again.
    /// </summary>
    void initValues()
    {
        HitCardObject = null;
        hitCardoriginalPos = Vector3.zero;
        hitCardoriginalLocalPos = Vector3.zero;
        mDragStartPosition = Vector3.zero;
        mStartPosition = Vector3.zero;
    }
    void OnDrag(Vector2 delta)
    {
        // Ignores drags before any press-down, after Drop, or while WeaponSlot forbids moving.
        if (HitCardObject == null || weaponslot.isDontMove)
        {
            return;
        }
        Ray inRay = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        float distance = 0.0f;
        Vector3 hitPosition = inRay.GetPoint(distance);
        // Only the left mouse button (-1) or the first touch (0) moves the selector.
        if (UICamera.currentTouchID == -1 || UICamera.currentTouchID == 0)
        {
            // The first drag event only switches visuals off and sets the flag; movement starts
            // with the next event.
            if (!mIsDragging)
            {
                mIsDragging = true;

                Transform background = HitCardObject.transform.Search("WepSelecterBackground");
                if (background != null)
                {
                    background.gameObject.SetActive(false);
                }

                Transform slotSprite = HitCardObject.transform.Search("WepSelecterSprite");
                if (slotSprite != null)
                {
                    slotSprite.GetComponent<UISprite>().alpha = 0;
                    slotSprite.GetComponent<TweenAlpha>().enabled = false;
                }

                invenEditer.ShowHideRaitingSlider(invenEditer.WepSelecterSlot, false);
            }
            else
            {

                // Moves the selector by the touch's offset from the press point; since both start
                // positions are equal, this puts it at the touch point, e.g. touch (1.5, 2.2)
                // gives (1.5, 2.2), with z one unit below the original.
                Vector3 newPosition = mStartPosition - (mDragStartPosition - hitPosition);
                Vector3 tempPosition = new Vector3(newPosition.x, newPosition.y, hitCardoriginalPos.z - 1f);
                HitCardObject.transform.position = tempPosition;

            }

        }
    }


    /// <summary>
    /// Turns on tutorial mode and sets the only slot number Drop will accept.
    /// </summary>
    public void SetTutorialMove(int targetNum)
    {
        isTutorialMoveSlot = true;
        TutorialMoveTargetSlot = targetNum;
    }
    #endregion

}
