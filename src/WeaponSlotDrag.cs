/*
 * Lets the player drag an equipped weapon card onto another slot or off the slots. A press
 * raycasts into the UI, remembers the first card hit and prepares a hidden copy on the
 * half-transparent CopyCardPanel. The first drag event shows the copy, and later ones move the
 * card itself. On release, the state is either cleared or Drop runs, which puts the card back and
 * then swaps slots or unequips it. SetTutorialSlotDel arms a tutorial mode that restricts which
 * drops Drop accepts.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponSlotDrag : MonoBehaviour
{

	public GameObject InvenEditerObj;
	private InventoryEditManager invenEditer;
	private WeaponSlot weaponslot;

	/// <summary>
	/// Tutorial mode flag and the slot index it expects. The flag is cleared only after a
	/// successful unequip.
	/// </summary>
	private bool isTutorialDelSlot;
	private int TutorialDelTargetSlot;

	/// <summary>
	/// Set by the first OnDrag after a press. On release it decides whether Drop runs.
	/// </summary>
	private bool mIsDragging;
	private GameObject HitCardObject;
	private GameObject tempCopyCard;

	/// <summary>
	/// Card position at press time. Drop restores it, and OnDrag keeps the dragged card one unit in
	/// front of it in z.
	/// </summary>
	private Vector3 hitCardoriginalPos = Vector3.zero;
	private Vector3 hitCardoriginalLocalPos = Vector3.zero;

	private Vector3 mDragStartPosition;
	private Vector3 mStartPosition;			// Where the object was when the dragging of the object started
	private Vector3 currentPos;

	void Start ()
	{
		invenEditer = InvenEditerObj.GetComponent<InventoryEditManager>();
		weaponslot = InvenEditerObj.GetComponent<WeaponSlot>();
	}

	void OnPress (bool isPressed)
	{
		if(isPressed) {
			
			mIsDragging = false;
			
			// Casts from the touch point on the UI camera along this object's forward axis, up to
			// 100 units. Only colliders whose parent holds a WeaponCard count, and the first such
			// hit wins.
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
			float depth = 0f;

			Vector3 _camStartPos = ray.GetPoint(depth);
			
			RaycastHit[] rayHit;
			
			rayHit = Physics.RaycastAll(_camStartPos, transform.forward, 100f);
			
			foreach(RaycastHit hi in rayHit) {
				WeaponCard hitcard = hi.collider.transform.parent.GetComponent<WeaponCard>();
				if(hitcard != null)
				{
					HitCardObject = hitcard.gameObject;

					GameObject tempCopyPanel = GameObject.Find("CopyCardPanel");
					UIPanel panel = tempCopyPanel.GetComponent<UIPanel>();
					panel.alpha = 0.5f;
					// The copy panel takes the x and y of the card's parent while keeping its own
					// z, so the copy sits over the pressed card.
					tempCopyPanel.transform.localPosition = new Vector3(HitCardObject.transform.parent.localPosition.x,HitCardObject.transform.parent.localPosition.y,tempCopyPanel.transform.localPosition.z);
					// Any copy left from an earlier press is removed before a new one is made.
					if(tempCopyCard != null)
						GameObject.DestroyObject(tempCopyCard);
					tempCopyCard = GameObject.Instantiate(HitCardObject) as GameObject;

					tempCopyPanel.AttachChildFromParent(tempCopyCard);
					tempCopyCard.SetActive(false);

					mDragStartPosition = ray.GetPoint(depth);
					mStartPosition = HitCardObject.transform.position;
					hitCardoriginalPos = HitCardObject.transform.position;
					hitCardoriginalLocalPos = HitCardObject.transform.localPosition;

					break;				
				}
				
			}
			
		}else{
			
			if(mIsDragging) {
				
				Drop();
				
			}else{
				
				// A press without a drag discards the copy and forgets the card.
				GameObject.DestroyObject(tempCopyCard);
				initValues();
			}
		}
		
	}

	/// <summary>
	/// Drop() 메소드. 기존 무기에 겹치면 스왑, 다른곳에 드랍시 장착해제
	/// </summary>
	/// 
	void Drop()
	{
		mIsDragging = false;
		
		if(HitCardObject == null) {
			return;
		}
		
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		float depth = 0f;


		Vector3 _camStartPos = ray.GetPoint(depth);

		
		RaycastHit[] rayHit;
		bool isDrop = true;
		rayHit = Physics.RaycastAll(_camStartPos, transform.forward, 100f);
		
		int svResult = -1;
		bool noneCollWeapon = true;

		List<WeaponCard> hitCards = new List<WeaponCard>();

		// Collider names decide the target. For a slot named like "SetSlot_3", the text after the
		// first underscore (3) becomes svResult, and the last slot hit wins. Icon colliders add
		// their parent's WeaponCard.
		foreach(RaycastHit hi in rayHit) {

			string cName = hi.collider.name;
			if(cName.Contains("SetSlot"))
			{
				noneCollWeapon = false;
				string[] _holes = hi.collider.name.Split("_"[0]);
				svResult = System.Convert.ToInt32(_holes[1]);
			}else if(cName.Contains("icon"))
			{
				WeaponCard hitcard = hi.collider.transform.parent.GetComponent<WeaponCard>();
				hitCards.Add(hitcard);
			}
		}

		// The dragged card always returns to its start before any swap or unequip.
		HitCardObject.transform.position = hitCardoriginalPos;
		HitCardObject.transform.localPosition = hitCardoriginalLocalPos;

		GameObject.DestroyObject(tempCopyCard);

		//키스 해제 이벤트의 경우 슬롯아이템이 충돌영역이 아니면 예외처리
		if(isTutorialDelSlot)
		{
			// In tutorial mode, a drop over a slot is refused, and so is one whose first icon card
			// is not in the target slot.
			if(!noneCollWeapon)
			{
				isDrop = false;
			}else if(hitCards.Count > 0 && hitCards[0].Slot_In_idx != TutorialDelTargetSlot)
			{
				isDrop = false;
			}
		}

		if(isDrop) {

			//충돌영역 없을시 무기장착해제
			if(noneCollWeapon)
			{
				// With no slot under the touch, the dragged card itself is unequipped and removed
				// from its slot, whatever icon cards were hit.
				WeaponCard equippedWeapon = HitCardObject.GetComponent<WeaponCard>();
				invenEditer.invenItemEquipOff(equippedWeapon.wepKey);
				weaponslot.DeleteSlotItem(equippedWeapon);
				initValues();

				//튜토리얼 미션
				if(isTutorialDelSlot)
				{
					TutorialManager.Instance.DonePointAction();
					isTutorialDelSlot = false;
				}
				return;
			}else
			{
				
				//겹치는 무기가 한개일 경우
				if(hitCards.Count == 1)
				{
					// One icon card swaps with the card in the slot named by svResult. Two icon
					// cards in different slots swap with each other. Anything else changes
					// nothing.
					WeaponCard hitCard = weaponslot.GetSlotCard(svResult);
					weaponslot.SwapSlot(hitCards[0],hitCard);
					weaponslot.SetWeaponReflash();
				}else if(hitCards.Count > 1 && hitCards[0].Slot_In_idx != hitCards[1].Slot_In_idx)
				{
					weaponslot.SwapSlot(hitCards[0],hitCards[1]);	
					weaponslot.SetWeaponReflash();
				}
			}
		}
		
		// The reset also runs when the tutorial refused the drop, so no dragged card reference is
		// kept for the next press.
		initValues();
	}
	/// <summary>
	/// Clears the drag state without destroying the copy, so callers destroy tempCopyCard first.
	/// </summary>
	void initValues()
	{
		HitCardObject = null;
		tempCopyCard = null;

		hitCardoriginalPos = Vector3.zero;
		hitCardoriginalLocalPos = Vector3.zero;

		mDragStartPosition = Vector3.zero;
		mStartPosition = Vector3.zero;
		currentPos = Vector3.zero;
	}
	
	
	void OnDrag(Vector2 delta)
	{

		if(HitCardObject == null || weaponslot.isDontMove) {
			return;
		}
		
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		float depth = 0f;

		currentPos = ray.GetPoint(depth);
		
		// Only touch IDs -1 and 0 move the card. For other touches currentPos is still updated,
		// but nothing else happens.
		if(UICamera.currentTouchID != -1 && UICamera.currentTouchID != 0)
			return;
		
		// The first drag event only shows the copy, and the card starts moving on the next event.
		if(!mIsDragging) {
			mIsDragging = true;

			tempCopyCard.SetActive(true);


		}
		else
		{
			// The card follows the pointer's offset from the press point. Start (0,0,5), press
			// point (1,1,0) and pointer (1.5,0.8,0) give (0.5,-0.2), drawn at z 4.
			Vector3 tPos = mStartPosition - (mDragStartPosition - currentPos);
			
			Vector3 copyPos = new Vector3(tPos.x,tPos.y,hitCardoriginalPos.z-1);
			
			HitCardObject.transform.position = copyPos;
		}
	}

	/// <summary>
	/// Arms tutorial mode for the given slot index. Drop then refuses any drop over a slot and any
	/// drop whose first icon card lies in another slot.
	/// </summary>
	public void SetTutorialSlotDel(int targetNum)
	{
		isTutorialDelSlot = true;
		TutorialDelTargetSlot = targetNum;
	}
}
