/*
 * Shows weapon cards as a horizontal carousel on a clipped NGUI panel: cards sit one cellWidth
 * apart, and the panel is dragged or tweened so that the card at index seq is centered, enlarged
 * and lifted every frame. SetGradItem must run first, because CreateGrid captures the panel, the
 * collider and cellWidth that RePositionNow and every drag handler rely on. While the panel is
 * dragged, seq is derived from the panel offset; on release, Drop snaps the panel with a tween,
 * and when the tween ends LoadNewWeapon loads the weapon and raises the card events if seq
 * changed. A tap either scrolls to the tapped card or, in a sell/buy grid, toggles it as upgrade
 * material or a sell item against the lists passed in by SetUpGradeGrid.
 */
using UnityEngine;
using System.Collections.Generic;

public class RideGridManager : MonoBehaviour {

	#region PRIVATE MEMBER

	/// <summary>
	/// Cards in display order; a card's index here is the value seq takes when that card is
	/// centered, and RePositionNow gives each card the same index through GridItem.ReSet.
	/// </summary>
	private List<GameObject> ItemGameObjectList = new List<GameObject> ();
	private Transform mTrans;
	/// <summary>
	/// Panel local position captured when card 0 is centered; seq is later computed as
	/// round((initgridpos.x - panel.x) / cellWidth).
	/// </summary>
	private UnityEngine.Vector3 initgridpos;
	private UnityEngine.Vector3 mDragStartPosition;
	private UnityEngine.Vector3 mStartPosition;
	private bool mIsDragging = false;
	private UnityEngine.Vector3 MoveTargetPos = UnityEngine.Vector3.zero;
	private UIScrollBar scrollbar;
	private WeaponSlot myWeaponSlot;
	private GameObject Weapon3dObject;
	private GameObject Weapon3dObject2;
	private bool isRun;
	private float cellWidth;
	/// <summary>
	/// seq at the last LoadNewWeapon; comparing it with seq decides whether the weapon reloads, the
	/// events fire and the tutorial step advances.
	/// </summary>
	private int old_seq = 0;
	private bool isUse3DViewer = false;
	/// <summary>
	/// When true, only a window of about MaxActiveCnt cards around seq keeps its icon visible and
	/// loaded, which bounds how many icons exist at once.
	/// </summary>
	private bool isUseActiveEmptyCard = false;
	private bool isUseInvenEdit = false;
	private bool isShowNewMark = false;
	private bool isSellBuyGrid = false;
	/// <summary>
	/// World points at press and at release; an x distance of at most 0.02 between them counts as a
	/// tap rather than a drag.
	/// </summary>
	private Vector3 PressOn;
	private Vector3 PressRelease;
	/// <summary>
	/// Set once the base weapon is confirmed in the base_select scene and makes OnPress ignore
	/// input; only SetGridRule and Reset clear it.
	/// </summary>
	private bool isSelect = false;

	#endregion

	public int cellTotal;
	public int seq;
	public UILabel titleLabel;
	public UILabel LimitLabel;
	public UIPanel ClipedView;
	/// <summary>
	/// Clip range captured in CreateGrid; its y, z and w are reused whenever the x component is
	/// rewritten to follow the panel.
	/// </summary>
	private Vector4 clipRange = Vector4.zero;
	public UIDraggablePanel dragPanel;
	public UIGrid myGrid;

	public GridScene gridScene = GridScene.base_select;
	private WeaponCard BaseItemCard;

	//셀 핸들러
	public delegate void CardEventHandler(WeaponCard card);
	public event CardEventHandler OnSetWepSkillAndWeaponExplain;
	public event CardEventHandler OnUISetSelectedWeapon;
	public event CardEventHandler OnInvenItemClick;
	public event CardEventHandler OnMoveFinshSeq;
	public delegate void UISetBaseWeaponSelect(WeaponCard selCard, GridScene scene);
	public event UISetBaseWeaponSelect OnUISetBaseWeaponSelect;
	public delegate void BaseEvent();
	public event BaseEvent OnClearSkillExplain;

	//강화 시트일때만 쓰입니다.
	public delegate void UISetReFlashSelect(GridScene scene, WeaponCard selectCard);
	public event UISetReFlashSelect OnUISetReFlashSelect;

	/// <summary>
	/// Makes OnDrag return early; nothing in this class sets isDontMove back to false.
	/// </summary>
	public void setDontMove()
	{
		isDontMove = true;
	}

	/// <summary>
	/// Plain assignment replaces any handlers set earlier instead of adding to them.
	/// </summary>
	public void SetEvent(CardEventHandler SetWepSkillAndWeaponExplain, CardEventHandler UISetSelectedWeapon)
	{
		OnSetWepSkillAndWeaponExplain = SetWepSkillAndWeaponExplain;
		OnUISetSelectedWeapon = UISetSelectedWeapon;
	}
	public void SetEventWepSellBuy(UISetBaseWeaponSelect SetBaseWeaponSelect, BaseEvent SetClearSkillExplain, UISetReFlashSelect SetReFlashSelect)
	{
		OnUISetBaseWeaponSelect = SetBaseWeaponSelect;
		OnClearSkillExplain = SetClearSkillExplain;
		OnUISetReFlashSelect = SetReFlashSelect;
	}
	public void SetGridRule(bool _isUse3DViewer, bool _isUseActiveEmptyCard, bool _isUseInvenEdit, WeaponSlot _slot, bool _isShowNewMark, bool _isSellBuyGrid)
	{
		isUse3DViewer = _isUse3DViewer;
		isUseActiveEmptyCard = _isUseActiveEmptyCard;
		isUseInvenEdit = _isUseInvenEdit;
		myWeaponSlot = _slot;
		isShowNewMark = _isShowNewMark;
		isSellBuyGrid = _isSellBuyGrid;
		isSelect = false;
	}
	

	#region 강화전용
	//UpGrade 전용 
	public void SetInvenEvent(CardEventHandler _OnInvenItemClick, CardEventHandler _OnMoveFinshSeq)
	{
		OnInvenItemClick = _OnInvenItemClick;
		OnMoveFinshSeq = _OnMoveFinshSeq;
	}
	public void SetFinshSeqEvent(CardEventHandler _OnMoveFinshSeq)
	{
		OnMoveFinshSeq = _OnMoveFinshSeq;
	}
	public List<GameObject> RareOverInvenItem = null;
	public List<GameObject> stuffItem = null;
	public List<GameObject> sellItem = null;
	public List<WeaponCard> SelectCardList = null;
	GameObject BaseItem = null;
	private int Max_Stuff_Count = 0;
	private int Max_Sell_Count = 0;
	/// <summary>
	/// The lists are stored by reference, so the selection methods below change the caller's
	/// SelectCardList and the ReservationRemove flags of cards in stuffItem and sellItem directly.
	/// </summary>
	public void SetUpGradeGrid(List<GameObject> _RareOverInvenItem, List<GameObject> _stuffItem, List<GameObject> _sellItem, List<WeaponCard> _SelectCardList,
	 int _Max_Stuff_Count, int _Max_Sell_Count)
	{
		RareOverInvenItem = _RareOverInvenItem;
		stuffItem = _stuffItem;
		sellItem = _sellItem;
		SelectCardList = _SelectCardList;
		Max_Stuff_Count = _Max_Stuff_Count;
		Max_Sell_Count = _Max_Sell_Count;
	}
	#endregion
	

	//현재장면
	public void SetGridScene(GridScene _gridscene)
	{
		gridScene = _gridscene;
	}

	//업그레이드전용끝!
	public void SetBaseCard(WeaponCard baseCard, GameObject base_item)
	{
		BaseItemCard = baseCard;
		BaseItem = base_item;
	}
	/// <summary>
	/// Needs SetBaseCard to have run and FirstCard to be set by a load, or BaseItemCard and
	/// FirstCard are null here.
	/// </summary>
	public void SetCurSeqBaseWeapon()
	{
		BaseItemCard.SetWeaponBaseCard(BaseItem, FirstCard);
	}
	public Vector3 ScaleSize = new Vector3(1.0f, 1.0f, 1.0f);
	
	private List<Vector3> ItemPos = new List<Vector3> (); 
	private float GridStartFix = 0.0f;
	private BoxCollider GridBoxCollider = null;
	/// <summary>
	/// Neighbours of the centered card are pushed aside by (LargeCellWidth - cellWidth) + 10 so
	/// that the enlarged card does not overlap them.
	/// </summary>
	public float LargeCellWidth = 130.0f;
	public float CardUPScale = 0.3f;
	/// <summary>
	/// How far the centered card is raised; LateUpdate scales this lift down linearly with distance
	/// from center.
	/// </summary>
	private float upPosY = 40.0f;
	//카드 스케일
	public Vector3 CardScale = new Vector3(0.7f, 0.7f, 1.0f);
	private int MaxActiveCnt = 12;
	/// <summary>
	/// Turns off the collider on myGrid's object, so that object stops receiving touch.
	/// </summary>
	public void DisAbleDragController()
	{
		myGrid.GetComponent<BoxCollider>().enabled = false;
	}

	/// <summary>
	/// Only stores the list and reads the panel geometry; RePositionNow still has to be called to
	/// lay the cards out.
	/// </summary>
	public void SetGradItem(List<GameObject> objList)
	{
		ItemGameObjectList = objList;
		CreateGrid ();
	}

	private void CreateGrid()
	{
		// Captured once here; Reset and RePositionNow later return the panel to these values.
		clipRange = ClipedView.clipRange;
		mTrans = ClipedView.transform;
		initgridpos = mTrans.localPosition;
		//grid의 아이템 총 갯수를 구함.
		cellTotal = ItemGameObjectList.Count;
		cellWidth = myGrid.cellWidth;
		isRun = true;
		
		//스크롤바 활성화
		{
			// The scrollbar is found by name; its callbacks route drag-end to Drop and live
			// dragging to onScrollBarDrag.
			scrollbar = GameObject.Find("UIScrollBar_For_Grid").GetComponent<UIScrollBar>();
			scrollbar.onDragFinishedEx = onDragFinished;
			scrollbar.onPressForGround = onPressForGround;
			scrollbar.onDrag = onScrollBarDrag;
			// The collider center is kept at -panel.x + GridStartFix, which cancels this object's
			// own x offset so the collider stays over the visible area while the panel moves.
			GridStartFix = -transform.localPosition.x;
			GridBoxCollider = GetComponent<BoxCollider>();
		}
	}

	private WeaponCard FirstCard = null;
	//3d 였지만 지금은 2d 캐릭터의 무기이다.
	public void SetFirst3DWeapon()
	{
		//0카드가 없을때
		if (ItemGameObjectList.Count == 0)
		{
			// An empty list clears the weapon objects and labels and sends a null card, so
			// listeners can clear their own views.
			FirstCard = null;
			UnityEngine.Object.DestroyObject(Weapon3dObject);
			UnityEngine.Object.DestroyObject(Weapon3dObject2);

			titleLabel.text = null;

			//라벨이 있다면
			if (LimitLabel != null)
			{ LimitLabel.text = null; }

			if (OnClearSkillExplain != null)
			{ OnClearSkillExplain(); }

			if (OnUISetBaseWeaponSelect != null)
			{ OnUISetBaseWeaponSelect(null, gridScene); }
		}
		else
		{
			// seq is 0 after RePositionNow, so this loads and announces the first card.
			FirstCard = ItemGameObjectList[seq].GetComponent<WeaponCard>();
			Change3DInvenWeapon(FirstCard);
			//라벨 텍스트
			ShowWepInfoAndTitle();

			//seq에 맞는 스킬 보여준다.
			if (OnSetWepSkillAndWeaponExplain != null)
			{ OnSetWepSkillAndWeaponExplain(FirstCard); }

			if (OnUISetSelectedWeapon != null)
			{ OnUISetSelectedWeapon(FirstCard); }
			/*base progress에 무기를 셋 하는 이벤트*/
			if (OnUISetBaseWeaponSelect != null)
			{ OnUISetBaseWeaponSelect(FirstCard, gridScene); }
		}
	}

	private void ShowWepInfoAndTitle()
	{
		// The title shows the name of the card at seq even during a drag, before the tween has
		// settled.
		titleLabel.text = ItemGameObjectList[seq].GetComponent<WeaponCard>().WeaponBasicInfo.name;

		if (LimitLabel != null)
		{
			var card = ItemGameObjectList[seq].GetComponent<WeaponCard>();
			// Formats the card's current limit count with its maximum, which depends on the card's
			// legendary flag.
			LimitLabel.text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_257), card.limitCount, card.WeaponBasicInfo.GetWepMaxLimitCount(card.legendry));
		}
		else
		{
			// The first call without a LimitLabel instantiates the limit prefab beside the title
			// and keeps it, so later calls take the branch above.
			var limitWep = Extensions.AddChildToParentTypeNGUIAllTransformCopy("Prefabs/UI/wep_info_limit", titleLabel.transform.parent.gameObject);
			LimitLabel = limitWep.GetComponent<UILabel>();

			var card = ItemGameObjectList[seq].GetComponent<WeaponCard>();
			LimitLabel.text = string.Format(EtcTextManager.GetEtcText(InfoText.LABEL_257), card.limitCount, card.WeaponBasicInfo.GetWepMaxLimitCount(card.legendry));
		}
	}

	public void RePositionNow()
	{
		int i = 0;
		float targetWidth = myGrid.cellHeight;
		int acCnt = 0;
		ItemPos.Clear();
		// Card k is placed at x = cellWidth * k; with cellWidth 100, card 3 goes to x 300. ItemPos
		// keeps these base positions for LateUpdate to offset from.
		for (int k = 0; k < ItemGameObjectList.Count; k++)
		{
			Transform cTrans = ItemGameObjectList[k].transform;
			float orignalz = cTrans.localPosition.z;
			cTrans.localPosition = new UnityEngine.Vector3(cellWidth * i, 0, orignalz);
			i++;
			ItemPos.Add(cTrans.localPosition);
			// With the active window in use, only the first MaxActiveCnt cards are switched on
			// here; the rest keep their current active state.
			if (isUseActiveEmptyCard)
			{
				if (acCnt < MaxActiveCnt)
				{
					cTrans.gameObject.SetActive(true);
					acCnt++;
				}
			}
			else
			{
				cTrans.gameObject.SetActive(true);
			}

			// Base scale; LateUpdate enlarges cards near the center from this value.
			cTrans.localScale = CardScale;
		}

		int z = 0;
		foreach (GameObject obj in ItemGameObjectList)
		{
			// Passes each card its list index; OnPress reads GridItem.inven_seq from the tapped
			// card to get the index it acts on.
			obj.transform.GetComponent<GridItem>().ReSet(z);
			var g_wep = obj.GetComponent<WeaponCard>();

			if (isShowNewMark)
			{ obj.transform.GetComponent<GridItem>().SetNewMark(g_wep); }

			BoxCollider box = g_wep.CardIcon.GetComponent<BoxCollider>();

			if (box != null)
			{
				// The icon collider gets a fixed center and size so the tap raycast in OnPress can
				// hit the card.
				box.center = new Vector3(0.0f, -25.0f, 0.0f);
				box.size = new Vector3(157.0f, 210.0f, 1.0f);
			}

			z++;
		}


		cellTotal = ItemGameObjectList.Count;

		// Returns the panel to the start, and moves the collider with it so it matches the new
		// position.
		mTrans.localPosition = initgridpos;
		GridBoxCollider.center = new Vector3(-mTrans.localPosition.x + GridStartFix, GridBoxCollider.center.y, GridBoxCollider.center.z);

		// Both indices are zeroed, so the next LoadNewWeapon treats card 0 as already loaded.
		seq = 0;
		old_seq = 0;

		// Instant placement with no tween, so onFinishedTween does not run here.
		SetPosition(false);
		SetFirst3DWeapon();
		SetCardActivePicture(seq);


		// Listeners get the first card, or null when the list is empty.
		if (OnUISetReFlashSelect != null)
		{ OnUISetReFlashSelect(gridScene, FirstCard); }
	}

	/// <summary>
	/// Runs after drags and tweens each frame and scales and lifts each card by its distance from
	/// center. With cellWidth 100, CardUPScale 0.3, upPosY 40 and LargeCellWidth 130, adjustWidth
	/// is 40; a card 50 to the right gets scale 0.85, a lift of 20 and a shift of +20, and one 100
	/// or more away gets scale 0.7, no lift and a shift of ±40.
	/// </summary>
	private void LateUpdate()
	{
		int i = 0;
		// Only cards within seven cells of center are recomputed; farther cards keep the transform
		// they had last.
		float maxProcWidth = cellWidth * 7;
		float adjustWidth = (LargeCellWidth - cellWidth) + 10.0f;
		float PosX = 0.0f;

		// Restores the captured clip y every frame, so only x follows the panel.
		ClipedView.clipRange = new Vector4(ClipedView.clipRange.x, clipRange.y, ClipedView.clipRange.z, ClipedView.clipRange.w);
		
		// mTrans is null until CreateGrid runs, so nothing is laid out before SetGradItem.
		if (mTrans == null || ItemGameObjectList == null)
		{ return; }

		// Adding the panel offset to a card's position gives its x distance from the view center,
		// which is where the panel puts seq's card.
		Vector3 DragVector = mTrans.localPosition;

		ItemGameObjectList.ForEach(delegate(GameObject obj)
		{
			Vector3 moveVector = obj.transform.localPosition + DragVector;
			float dis = Mathf.Abs(moveVector.x);
			if (dis < maxProcWidth)
			{
				// Clamping to cellWidth keeps percentProc within 0..100, so cards a cell or more
				// away get the full side shift.
				float movedis = Mathf.Clamp(dis, 0.0f, cellWidth);
				float normalizedMovedis = 0.0f;
				float percentProc = (movedis / cellWidth) * 100.0f;

				float reverseNorMovedis = (CardUPScale * percentProc) / 100.0f;

				// Only a card exactly at center gets the full enlargement and lift.
				if (percentProc == 0)
				{
					obj.transform.localScale = new Vector3(CardScale.x + CardUPScale, CardScale.y + CardUPScale, CardScale.z);
					obj.transform.localPosition = new Vector3(ItemPos[i].x, ItemPos[i].y + upPosY, ItemPos[i].z);
				}
				else if (percentProc == 100)
				{
					// A card left of center moves further left and one right of center moves
					// further right; PosX keeps its last value when x is exactly 0.
					if (moveVector.x < 0.0f)
					{
						PosX = -adjustWidth;
					}
					else if (moveVector.x != 0.0f)
					{
						PosX = adjustWidth;
					}

					// i follows the list order of ForEach, so ItemPos[i] is the base position of
					// this same card.
					obj.transform.localPosition = new Vector3(ItemPos[i].x + PosX, ItemPos[i].y, ItemPos[i].z);
					obj.transform.localScale = new Vector3(CardScale.x, CardScale.y, CardScale.z);
				}
				else
				{
					// Scale falls linearly: at percentProc 50 and CardUPScale 0.3, the extra scale
					// is 0.3 - 0.15 = 0.15.
					normalizedMovedis = CardUPScale - reverseNorMovedis;
					obj.transform.localScale = new Vector3(CardScale.x + normalizedMovedis, CardScale.y + normalizedMovedis, CardScale.z);
					float localUPFix = (upPosY * percentProc) / 100.0f;

					float upFix = upPosY - localUPFix;

					if (moveVector.x < 0.0f)
					{
						localUPFix = (adjustWidth * percentProc) / 100.0f;
						PosX = -localUPFix;
					}
					else if (moveVector.x != 0.0f)
					{
						localUPFix = (adjustWidth * percentProc) / 100.0f;
						PosX = localUPFix;
					}


					obj.transform.localPosition = new Vector3(ItemPos[i].x + PosX, ItemPos[i].y + upFix, ItemPos[i].z);
				}
			}
			i++;
		});
	}

	float old_position = 0.0f;
	//위치열을 재 정렬시키는 함수.
	//isMoiton   true일 경우 부드러운 모션을 발생시킴. flase일경우 즉각반응.
	private void SetPosition(bool isMotion)
	{
		// With no cards there is no position to move to.
		if (ItemGameObjectList.Count <= 0)
		{ return; }

		Vector3 targetpos = initgridpos;
		// With seq 3, cellWidth 100 and an initial x of 0, the target x is -300, which puts card 3
		// at the view center.
		targetpos -= new Vector3(seq * cellWidth, 0, 0);

		if (isMotion)
		{
			// Tweens the panel for 0.1 s, calling onUpdateTween each frame and onFinishedTween at
			// the end by method name on this object, so renaming those methods breaks the tween
			// callbacks.
			iTween.EaseType eTweenType = iTween.EaseType.linear;
			//0.1초간 움직인다.
			iTween.MoveTo(ClipedView.gameObject, iTween.Hash("x", targetpos.x, "islocal", true, "time", 0.1f, "easetype", eTweenType,
				"oncomplete", "onFinishedTween", "onCompleteTarget", this.gameObject, "onupdate", "onUpdateTween", "onupdatetarget", this.gameObject));

			// The collider jumps to the final spot at the start of the tween, so taps already land
			// on the target layout.
			GridBoxCollider.center = new Vector3(-targetpos.x + GridStartFix, GridBoxCollider.center.y, GridBoxCollider.center.z);
		}
		else
		{
			// The instant path also moves the clip x to -panel.x, keeping the clipped window over
			// the cards.
			mTrans.localPosition = targetpos;
			GridBoxCollider.center = new Vector3(-mTrans.localPosition.x + GridStartFix, GridBoxCollider.center.y, GridBoxCollider.center.z);
			ClipedView.clipRange = new Vector4(-mTrans.localPosition.x, clipRange.y, clipRange.z, clipRange.w);
		}
		MoveTargetPos = new Vector3(targetpos.x, initgridpos.y, initgridpos.z);
	}

	/// <summary>
	/// seq indexes the list directly, so the list must not be empty.
	/// </summary>
	public WeaponCard GetCurrentCard()
	{
		return ItemGameObjectList[seq].GetComponent<WeaponCard>();
	}

	public int GetItemCount()
	{
		return ItemGameObjectList.Count;
	}
	//확대시 필요한 모든 세팅을 할 수 있는 기능
	private void onUpdateTween()
	{
		// Keeps dragPanel's clip window and the collider following the panel while iTween moves
		// it.
		dragPanel.panel.clipRange = new Vector4(-mTrans.localPosition.x, dragPanel.panel.clipRange.y, dragPanel.panel.clipRange.z, dragPanel.panel.clipRange.w);
		GridBoxCollider.center = new Vector3(-mTrans.localPosition.x + GridStartFix, GridBoxCollider.center.y, GridBoxCollider.center.z);

		Vector3 relocationPos = initgridpos - mTrans.localPosition;
		// Takes the nearest index from the current offset, clamps it to 0..cellTotal-1 and
		// refreshes only the icon window; seq itself does not change here.
		float fixPos = Mathf.Round(relocationPos.x / cellWidth);

		int seqPos = (int)fixPos;
		if (seqPos >= cellTotal)
		{ seqPos = cellTotal - 1; }

		if (seqPos <= 0)
		{ seqPos = 0; }
		SetCardActivePicture(seqPos);
	}

	private void onFinishedTween()
	{
		// The tutorial check must come before onGridDragFinsh, because LoadNewWeapon makes old_seq
		// equal to seq.
		if (seq != old_seq)
		{
			if (DevSetting.isONDebug)
			{ UnityEngine.Debug.Log("RideGridManager onFinishedTween: " + GPlayer.gameStarStep); }

			if (GPlayer.gameStarStep != GameStartStep.Tutorial_Step_Done_2)
			{ TutorialManager.Instance.DonePointAction(); }
		}

		// One final update at the end position, then the weapon load, then OnMoveFinshSeq with the
		// card now at seq.
		onUpdateTween();
		onGridDragFinsh();
		if (OnMoveFinshSeq != null)
		{
			var Card = ItemGameObjectList[seq].GetComponent<WeaponCard>();
			OnMoveFinshSeq(Card);
		}
	}

	/// <summary>
	/// Replaces the shown weapon: it destroys both previous objects, unloads the weapon bundles and
	/// starts loading the main and sub weapon, whose callbacks store the new objects.
	/// </summary>
	public void Change3DInvenWeapon(WeaponCard tempWeaponCard)
	{
		if (tempWeaponCard == null)
		{ Debug.Log("Card Null"); return; }

		UnityEngine.Object.DestroyObject(Weapon3dObject2);
		UnityEngine.Object.DestroyObject(Weapon3dObject);
		
		// Unloading happens before the new loads start, so the newly requested weapon bundles are
		// not the ones unloaded.
		AssetBundleLoader.Instance.UnLoadByType(AssetType.Weapon, true);

		bool isLegend = tempWeaponCard.legendry;
		
		//주무기 로드
		if (isUse3DViewer)
		{
			// The 3D viewer mode attaches the weapons to an anchor found by name.
			var anchor = GameObject.Find("Anchor_wep_1");
			LoadAB.Instance.Set3DWepFor2DViewAB(tempWeaponCard.WeaponBasicInfo, tempWeaponCard.LV, isLegend, Weapon3dObject, anchor, (obj) =>
			{
				Weapon3dObject = obj;
			});
			LoadAB.Instance.Set3DWepFor2DViewSubAB(tempWeaponCard.WeaponBasicInfo, tempWeaponCard.LV, isLegend, Weapon3dObject2, anchor, (obj) =>
			{
				Weapon3dObject2 = obj;
			});
		}
		else
		{
			LoadAB.Instance.Set2DCharWepAB(tempWeaponCard.WeaponBasicInfo, tempWeaponCard.LV, isLegend, Weapon3dObject, (obj) =>
			{
				Weapon3dObject = obj;
			});
			LoadAB.Instance.Set2DCharWepSubAB(tempWeaponCard.WeaponBasicInfo, tempWeaponCard.LV, isLegend, Weapon3dObject2, (obj) =>
			{
				Weapon3dObject2 = obj;
			});
		}

		/*base progress에 무기를 셋 하는 이벤트*/
		if (OnUISetBaseWeaponSelect != null)
		{ OnUISetBaseWeaponSelect(FirstCard, gridScene); }
	}
	
	/// <summary>
	/// Builds a window around Cur_Seq: with MaxActiveCnt 12 and Cur_Seq 10 it spans indices 4..16;
	/// with Cur_Seq 2, reverseSeq can only drop to 0, so it spans 0..12.
	/// </summary>
	private void SetCardActivePicture(int Cur_Seq)
	{
		if (!isUseActiveEmptyCard)
		{ return; }
		
		int halfViewCnt = MaxActiveCnt / 2;

		int reverseSeq = Cur_Seq;
		int forWardSeq = reverseSeq + MaxActiveCnt;
		for (int k = 0; k < halfViewCnt; k++)
		{
			if (reverseSeq > 0)
			{
				reverseSeq = reverseSeq - 1;
				forWardSeq = forWardSeq - 1;
			}
		}
		for (int i = 0; i < cellTotal; i++)
		{
			// Cards inside the window show their icon and load it if it is missing; cards outside
			// hide it.
			WeaponCard card = ItemGameObjectList[i].GetComponent<WeaponCard>();
			if (i >= reverseSeq && i <= forWardSeq)
			{
				card.CardIcon.SetActive(true);

				// CardPictureLoading being non-null marks an icon as already loaded, so each icon
				// is requested once while it stays in the window.
				if (card.CardPictureLoading == null)
				{
					// DevSetting.isNoUseAssetBundle chooses between the in-asset loader and the
					// bundle loader, which also takes the level and legendary flag.
					if (DevSetting.isNoUseAssetBundle)
					{ card.CardPictureLoading = LoadAB.Instance.LoadAssetBundleWepIconInAsset(card.WeaponBasicInfo.IconName, card.WeaponBasicInfo.IconName, card.CardIcon_AttachParent); }
					else
					{ card.CardPictureLoading = LoadAB.Instance.LoadAssetBundleWepIcon(card.WeaponBasicInfo, card.WeaponBasicInfo.IconName, card.WeaponBasicInfo.IconName, card.CardIcon_AttachParent, card.LV, card.legendry); }
				}
			}
			else
			{
				// A loaded icon outside the window is destroyed unless the card's uniq_idx appears
				// in any slot set of myWeaponSlot.
				bool isDelete = true;
				if (myWeaponSlot != null)
				{
					for (int s = 0; s < myWeaponSlot.SlotSetList.Count; s++)
					{
						myWeaponSlot.SlotSetList[s].ForEach
						(
							delegate(WeaponCard obj)
							{
								if (obj.uniq_idx == card.uniq_idx)
								{ isDelete = false; }
							}
						);
					}
				}

				card.CardIcon.SetActive(false);

				if (card.CardPictureLoading != null && isDelete)
				{
					UnityEngine.Object.DestroyObject(card.CardPictureLoading);
					card.CardPictureLoading = null;
				}
			}
		}
	}

	/// <summary>
	/// Uses the same window as SetCardActivePicture but only toggles visibility, with no loading or
	/// freeing, during scrollbar drags.
	/// </summary>
	private void SetCardActive(int Cur_Seq)
	{
		if (!isUseActiveEmptyCard)
		{ return; }

		int halfViewCnt = MaxActiveCnt / 2;

		int reverseSeq = Cur_Seq;
		int forWardSeq = reverseSeq + MaxActiveCnt;
		for (int k = 0; k < halfViewCnt; k++)
		{
			if (reverseSeq > 0)
			{
				reverseSeq = reverseSeq - 1;
				forWardSeq = forWardSeq - 1;
			}
		}

		for (int i = 0; i < cellTotal; i++)
		{
			WeaponCard card = ItemGameObjectList[i].GetComponent<WeaponCard>();
			if (i >= reverseSeq && i <= forWardSeq)
			{ card.CardIcon.SetActive(true); }
			else
			{ card.CardIcon.SetActive(false); }
		}
	}

	//현재의 위치좌표로 seq를 잡아준다
	private void SetSequence(Vector3 Target)
	{
		// With an initial x of 0, a target x of -260 and cellWidth 100, the ratio 2.6 rounds to 3;
		// the result is clamped to 0..cellTotal-1.
		if (ItemGameObjectList.Count <= 0)
		{ return; }

		Vector3 relocationPos = initgridpos - Target;

		float fixPos = Mathf.Round(relocationPos.x / cellWidth);

		seq = (int)fixPos;
		if (seq >= cellTotal) { seq = cellTotal - 1; }
		if (seq <= 0) { seq = 0; }
	}

	/// <summary>
	/// The labels always refresh, but the weapon reload and the events run only when seq moved
	/// since the last call.
	/// </summary>
	private void LoadNewWeapon()
	{
		//라벨 텍스트 처리
		ShowWepInfoAndTitle();

		if (old_seq != seq)
		{
			FirstCard = ItemGameObjectList[seq].GetComponent<WeaponCard>();
			Change3DInvenWeapon(FirstCard);
			//seq에 맞는 스킬 보여준다.
			if (OnSetWepSkillAndWeaponExplain != null)
			{ OnSetWepSkillAndWeaponExplain(FirstCard); }

			if (OnUISetSelectedWeapon != null)
			{ OnUISetSelectedWeapon(FirstCard); }

		}
		old_seq = seq;
	}

	/// <summary>
	/// SetPosition reads the field seq, which ClickProc has already set.
	/// </summary>
	private void MoveClickItem(int TargetSeq)
	{
		SetPosition(true);
	}

	//강제로 Drag 끝낸상태로 보여준다.
	private void onGridDragFinsh()
	{
		if (ItemGameObjectList.Count <= 0)
		{ return; }

		LoadNewWeapon();
	}

	#region SCROLLBAR BEHAVIOR

	//스크롤바 드래그가 끝나고 변경되는 텍스쳐를 설정하는 함수
	private void onDragFinished()
	{
		// Restores the scrollbar colour set on press, then snaps to the nearest card.
		scrollbar.foreground.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		Drop();
	}

	//스크롤바가 드래그가 될 때
	private void onScrollBarDrag()
	{
		// Derives seq from dragPanel's position and only toggles icon visibility, which avoids
		// loading icons on every drag step.
		SetSequence(dragPanel.panel.cachedTransform.localPosition);
		SetCardActive(seq);
		ShowWepInfoAndTitle();
	}

	//스크롤바가 드래그가 될때 그냥 바만 누르고 있는필요없을때 텍스쳐를 설정해 주기 위한 Delegate함수
	private void onPressForGround(UIScrollBar bar)
	{
		// Highlights the scrollbar foreground while it is pressed; onDragFinished turns it back to
		// white.
		bar.foreground.color = new Color(0.0f, 0.91764706f, 1.0f, 1.0f);
	}

	#endregion

	private void Drop()
	{
		// Snaps to the card nearest the current offset and tweens there; onFinishedTween then
		// loads it.
		SetSequence(mTrans.localPosition);
		SetPosition(true);
	}

	//실제적으로 드래그를 했을대 반응이다.
	private void OnDrag(Vector2 delta)
	{
		// NGUI drag message; GetPoint(0) is the ray origin, the touch point in world space.
		if (ItemGameObjectList.Count <= 0 || isDontMove)
		{ return; }

		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
		float dist = 0.0f;

		Vector3 PosFinal = ray.GetPoint(dist);

		// Only the left mouse button or the first touch moves the panel; seq and the icon window
		// update for any touch.
		if (UICamera.currentTouchID == -1 || UICamera.currentTouchID == 0)
		{
			// The first drag event only arms dragging, so movement is measured from the start
			// point recorded in OnPress.
			if (!mIsDragging)
			{
				mIsDragging = true;
			}
			else
			{
				// The panel keeps its start x plus the finger's x displacement since the press; y
				// and z are unchanged.
				Vector3 MovePos = mStartPosition - (mDragStartPosition - PosFinal);

				Vector3 FinalPos = new Vector3(MovePos.x, mTrans.position.y, mTrans.position.z);
				mTrans.position = FinalPos;

				//콜라이더 이전시키기.
				GridBoxCollider.center = new Vector3(-mTrans.localPosition.x + GridStartFix, GridBoxCollider.center.y, GridBoxCollider.center.z);
				ClipedView.clipRange = new Vector4(-mTrans.localPosition.x, clipRange.y, clipRange.z, clipRange.w);

			}
		}
		//드래그하는 동안 Seq  연산
		SetSequence(mTrans.localPosition);
		//텍스쳐 활성화 처리
		SetCardActivePicture(seq);
	}


	/// <summary>
	/// The panel is restored only once CreateGrid has run (isRun); no events fire here. Unity's
	/// editor also calls a method named Reset on MonoBehaviours, and isRun keeps that call from
	/// touching the panel before setup.
	/// </summary>
	public void Reset()
	{
		if (isRun)
		{
			mTrans.localPosition = initgridpos;
			ClipedView.clipRange = clipRange;
		}

		seq = 0;
		old_seq = 0;
		isSelect = false;
	}
	/// <summary>
	/// Set by setDontMove; blocks dragging.
	/// </summary>
	private bool isDontMove = false;
	//누르는 시점에 대한 Action
	private void OnPress(bool isPressed)
	{
		// Presses are ignored with no cards or after the base weapon is confirmed.
		if (ItemGameObjectList.Count <= 0 || isSelect)
		{ return; }

		mIsDragging = false;
		Collider col = this.collider;

		if (col != null)
		{
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
			float dist = 0.0f;

			mDragStartPosition = ray.GetPoint(dist);
			mStartPosition = mTrans.position;
			// The collider is disabled while the finger is down and re-enabled on release, before
			// the tap raycast below.
			col.enabled = !isPressed;
		}

		//눌력때
		if (isPressed)
		{
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
			float dist = 0.0f;
			PressOn = ray.GetPoint(dist);
		}
		else//뗐을때
		{
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
			float dist = 0.0f;
			PressRelease = ray.GetPoint(dist);
		}


		if (!isPressed)
		{
			// The x distance is clamped to 0..1; at most 0.02 world units counts as a tap,
			// anything more snaps through Drop.
			float findout = Mathf.Abs(PressOn.x - PressRelease.x);
			findout = Mathf.Clamp01(findout);

			//아이템이 하나라도 있으면 선택을 했을때 클릭액션을 진행한다.
			if (findout <= 0.02f)
			{
				Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);

				// Casts 100 units along this object's forward axis from the release point; the
				// first hit whose parent has a GridItem gives the index, and -1 means no card was
				// hit.
				RaycastHit[] hitinfoAll = Physics.RaycastAll(PressRelease, transform.forward, 100.0f);
				int hitSeq = -1;
				foreach (RaycastHit hitinfo in hitinfoAll)
				{
					GridItem item = hitinfo.collider.transform.parent.GetComponent<GridItem>();
					if (item != null)
					{
						hitSeq = item.inven_seq;
						break;
					}
				}
				// In a sell/buy grid, tapping the centered card acts on it, while tapping another
				// card scrolls to it and, in the stuff and sell scenes, toggles it too.
				if (isSellBuyGrid)
				{
					if (hitSeq == seq)
					{
						if (gridScene == GridScene.base_select)
						{
							// Confirms the centered card as the base weapon and sets isSelect,
							// which stops further presses.
							isSelect = true;
							Upgrade_BT_Manager upgradeBtMgr = FindObjectOfType(typeof(Upgrade_BT_Manager)) as Upgrade_BT_Manager;

							GameObject.Find("Anchor_UI_Item_Select_Phase").GetComponent<Animation>().Play();

							upgradeBtMgr.SelectBtnProc(null, "BaseWeaponConfirmProc");
							AudioController.PlayEx(SoundNameExtern.click_equip4);
						}
						else if (gridScene == GridScene.stuff_select)
						{
							StuffSelectProc(hitSeq);

							if (OnUISetReFlashSelect != null)
							{
								WeaponCard card = ItemGameObjectList[hitSeq].GetComponent<WeaponCard>();
								OnUISetReFlashSelect(gridScene, card);
							}
							AudioController.PlayEx(SoundNameExtern.click_equip4);
						}
						else if (gridScene == GridScene.Sell)
						{
							SelectCardProc(hitSeq);

							if (OnUISetReFlashSelect != null)
							{
								WeaponCard card = ItemGameObjectList[hitSeq].GetComponent<WeaponCard>();
								OnUISetReFlashSelect(gridScene, card);
							}
							AudioController.PlayEx(SoundNameExtern.click_equip4);
						}
					}
					else if (hitSeq >= 0)
					{
						// ClickProc sets seq to hitSeq (clamped), so the calls below that pass seq
						// act on the tapped card.
						ClickProc(hitSeq);

						if (gridScene == GridScene.stuff_select)
						{
							StuffSelectProc(seq);
							AudioController.PlayEx(SoundNameExtern.click_equip4);
						}
						else if (gridScene == GridScene.Sell)
						{
							SelectCardProc(seq);
							AudioController.PlayEx(SoundNameExtern.click_equip4);
						}

						if (OnUISetReFlashSelect != null)
						{
							WeaponCard card = ItemGameObjectList[hitSeq].GetComponent<WeaponCard>();
							OnUISetReFlashSelect(gridScene, card);
						}
					}
				}
				else
				{

					// Outside sell/buy grids a tap scrolls; with inven edit on, tapping the
					// centered card raises OnInvenItemClick instead.
					if (!isUseInvenEdit)
					{ ClickProc(hitSeq); }
					else
					{
						if (!ClickInvenItemEquip(hitSeq))
						{ ClickProc(hitSeq); }
					}
				}
			}
			else
			{
				Drop();
			}
		}
	}

	/// <summary>
	/// The cards are copied into a list first, then each unselected one is selected as material
	/// until the material limit stops further selections.
	/// </summary>
	public void AutoSelectStuff()
	{
		// StuffSelectProc(WeaponCard) returns true only when it newly selects a card, so the
		// refresh event fires just for those; cards in the first three slot sets are skipped
		// without a notice.
		var cardList = new List<WeaponCard>();

		for (int i = 0; i < ItemGameObjectList.Count; i++)
		{
			var card = ItemGameObjectList[i].GetComponent<WeaponCard>();
			cardList.Add(card);
		}

		for (int k = 0; k < cardList.Count; k++)
		{
			if (cardList[k].SelState != CardProperty.SELECT_CARD && StuffSelectProc(cardList[k]))
			{
				OnUISetReFlashSelect(gridScene, cardList[k]);
			}
		}

		AudioController.PlayEx(SoundNameExtern.click_equip4);
	}

	/// <summary>
	/// Each selected card is removed from SelectCardList when it is found there by uniq_idx and
	/// wepKey; otherwise the matching stuffItem entry is marked ReservationRemove, which frees a
	/// place in the material count. A refresh event follows each released card.
	/// </summary>
	public void AutoReleaseStuff()
	{
		for (int i = 0; i < ItemGameObjectList.Count; i++)
		{
			var selCard = ItemGameObjectList[i].GetComponent<WeaponCard>();
			if (selCard.SelState == CardProperty.SELECT_CARD)
			{
				bool isFind = false;
				selCard.SetSelected(false);

				var removeList = SelectCardList.Find(obj => obj.uniq_idx == selCard.uniq_idx && obj.wepKey == selCard.wepKey);
				if (removeList != null)
				{
					isFind = true;
					selCard.SetSelected(false);
					SelectCardList.Remove(removeList);
				}

				if (!isFind)
				{
					stuffItem.ForEach(delegate(GameObject obj)
					{
						var sobj = obj.GetComponent<WeaponCard>();
						if (sobj.uniq_idx == selCard.uniq_idx && sobj.wepKey == selCard.wepKey && sobj.ReservationRemove == false)
						{
							selCard.SetSelected(false);
							sobj.ReservationRemove = true;
						}
					});
				}

				OnUISetReFlashSelect(gridScene, selCard);
			}
		}
	}

	/// <summary>
	/// Toggles a card as upgrade material and returns true only when it becomes selected. Selection
	/// needs the count of unreserved stuffItem entries plus SelectCardList.Count to be below
	/// Max_Stuff_Count: with Max 5, two unreserved items and two selected cards, 4 &lt; 5 allows
	/// one more, after which 5 &lt; 5 fails.
	/// </summary>
	private bool StuffSelectProc(int Hit_seq, bool isShowNotice, bool isSelectCardCheck)
	{
		// Indices at or beyond the list count select nothing.
		if (Hit_seq >= ItemGameObjectList.Count)
		{ return false; }

		var selCard = ItemGameObjectList[Hit_seq].GetComponent<WeaponCard>();
		if (selCard.SelState == CardProperty.SELECT_CARD)
		{
			if (isSelectCardCheck)
			{
				bool isFind = false;
				bool isStuffitem = false;
				selCard.SetSelected(false);

				var removeList = SelectCardList.Find(obj => obj.uniq_idx == selCard.uniq_idx && obj.wepKey == selCard.wepKey);
				if (removeList != null)
				{
					isFind = true;
					selCard.SetSelected(false);
					SelectCardList.Remove(removeList);
				}

				if (!isFind)
				{
					stuffItem.ForEach(delegate(GameObject obj)
					{
						var sobj = obj.GetComponent<WeaponCard>();
						if (sobj.uniq_idx == selCard.uniq_idx && sobj.wepKey == selCard.wepKey && sobj.ReservationRemove == false)
						{
							selCard.SetSelected(false);
							isStuffitem = true;
							sobj.ReservationRemove = true;
						}
					});
				}


				if (!isFind && !isStuffitem)
				{ Debug.Log("존재하지 않는 카드입니다..!!"); }
			}
		}
		else
		{
			bool isActiveSetCard = false;
			// Slot sets 0..2 are checked by wepKey, so myWeaponSlot must be set and hold at least
			// three sets; a card found there is rejected, with a warning only when isShowNotice is
			// true.
			for (int i = 0; i < 3; i++)
			{
				myWeaponSlot.SlotSetList[i].ForEach(
					delegate(WeaponCard obj)
					{
						if (obj.wepKey == selCard.wepKey)
						{
							isActiveSetCard = true;
							return;
						}
					}
				);
			}
			if (isActiveSetCard)//적용중카드
			{ if (isShowNotice) Extensions.SetPopToSetMessage(InfoText.LABEL_UPGRADE_ERR_ACTIVE_SET_WEP_NO_STUFF, MSG_POP_TYPE.Warning); }
			else
			{
				int suffitem_cnt = 0;

				stuffItem.ForEach(delegate(GameObject obj) { if (obj.GetComponent<WeaponCard>().ReservationRemove == false) { suffitem_cnt++; } });
				if (suffitem_cnt + SelectCardList.Count < Max_Stuff_Count)
				{
					selCard.SetSelected(true);
					SelectCardList.Add(selCard);
					return true;
				}
			}
		}
		return false;
	}

	

	/// <summary>
	/// Same toggle rule as the index version, with no notice and no flag check, used by
	/// AutoSelectStuff.
	/// </summary>
	private bool StuffSelectProc(WeaponCard sel_Card)
	{
		var selCard = sel_Card;
		if (selCard.SelState == CardProperty.SELECT_CARD)
		{
			bool isFind = false;
			bool isStuffitem = false;
			selCard.SetSelected(false);

			var removeList = SelectCardList.Find(obj => obj.uniq_idx == selCard.uniq_idx && obj.wepKey == selCard.wepKey);
			if (removeList != null)
			{
				isFind = true;
				selCard.SetSelected(false);
				SelectCardList.Remove(removeList);
			}

			if (!isFind)
			{
				stuffItem.ForEach(delegate(GameObject obj)
				{
					var sobj = obj.GetComponent<WeaponCard>();
					if (sobj.uniq_idx == selCard.uniq_idx && sobj.wepKey == selCard.wepKey && sobj.ReservationRemove == false)
					{
						selCard.SetSelected(false);
						isStuffitem = true;
						sobj.ReservationRemove = true;
					}
				});
			}


			if (!isFind && !isStuffitem)
			{ Debug.Log("존재하지 않는 카드입니다..!!"); }
		}
		else
		{
			bool isActiveSetCard = false;
			for (int i = 0; i < 3; i++)
			{
				myWeaponSlot.SlotSetList[i].ForEach(
					delegate(WeaponCard obj)
					{
						if (obj.wepKey == selCard.wepKey)
						{
							isActiveSetCard = true;
							return;
						}
					}
				);
			}
			if (!isActiveSetCard)
			{
				int suffitem_cnt = 0;

				stuffItem.ForEach(delegate(GameObject obj) { if (obj.GetComponent<WeaponCard>().ReservationRemove == false) { suffitem_cnt++; } });
				if (suffitem_cnt + SelectCardList.Count < Max_Stuff_Count)
				{
					selCard.SetSelected(true);
					SelectCardList.Add(selCard);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Tap path: shows the warning and allows deselecting an already selected card.
	/// </summary>
	private void StuffSelectProc(int Hit_seq)
	{
		StuffSelectProc(Hit_seq, true, true);
	}
	/// <summary>
	/// Sell toggle: deselecting checks sellItem before SelectCardList, the reverse of the stuff
	/// order, and selecting requires unreserved sellItem count plus SelectCardList.Count to be
	/// below Max_Sell_Count.
	/// </summary>
	private void SelectCardProc(int Hit_seq)
	{
		var selCard = ItemGameObjectList[Hit_seq].GetComponent<WeaponCard>();
		if (selCard.SelState == CardProperty.SELECT_CARD)
		{
			selCard.SetSelected(false);
			bool isSellitem = false;

			sellItem.ForEach(delegate(GameObject obj)
			{
				var sobj = obj.GetComponent<WeaponCard>();
				if (sobj.uniq_idx == selCard.uniq_idx && sobj.wepKey == selCard.wepKey && sobj.ReservationRemove == false)
				{
					selCard.SetSelected(false);
					isSellitem = true;
					sobj.ReservationRemove = true;
				}
			});

			bool isFind = false;

			if (!isSellitem)
			{
				var removeObj = SelectCardList.Find(delegate(WeaponCard obj) { return obj.uniq_idx == selCard.uniq_idx && obj.wepKey == selCard.wepKey; });
				if (removeObj != null)
				{
					isFind = true;
					selCard.SetSelected(false);
					SelectCardList.Remove(removeObj);
				}
			}

			if (!isFind && !isSellitem)
			{ Debug.Log("존재하지 않는 카드입니다..!!"); }
		}
		else
		{
			bool isActiveSetCard = false;
			for (int i = 0; i < 3; i++)
			{
				myWeaponSlot.SlotSetList[i].ForEach(
					delegate(WeaponCard obj)
					{
						if (obj.wepKey == selCard.wepKey)
						{
							isActiveSetCard = true;
							return;
						}
					}
				);
			}
			if (isActiveSetCard)//적용중카드
			{ Extensions.SetPopToSetMessage(InfoText.LABEL_UPGRADE_ERR_ACTIVE_SET_WEP_NO_SELL, MSG_POP_TYPE.Warning); }
			else
			{
				int sellItem_cnt = 0;

				sellItem.ForEach(delegate(GameObject obj) { if (obj.GetComponent<WeaponCard>().ReservationRemove == false) { sellItem_cnt++; } });
				if (sellItem_cnt + SelectCardList.Count < Max_Sell_Count)
				{
					selCard.SetSelected(true);
					SelectCardList.Add(selCard);
				}
			}
		}
	}

	//클릭했을경우.
	void ClickProc(int Hit_seq)
	{
		//클릭하는 즉시 자동 이동
		if (Hit_seq >= 0)
		{
			// Negative indices (no card hit) are skipped by the check above; larger ones are
			// clamped to the last card.
			seq = Hit_seq;

			if (seq >= cellTotal)
			{ seq = cellTotal - 1; }
			if (seq <= 0)
			{ seq = 0; }

			MoveClickItem(seq);
		}
	}

	/** 인벤 시트 장착 아이템을 클릭하면 무기 장착 씬으로 이동 합니다.
	 */
	public bool ClickInvenItemEquip(int Hit_seq)
	{
		//현재 선택된 Item을 클릭했다.
		if (Hit_seq == seq)
		{
			// Tapping the centered card raises OnInvenItemClick and returns true so OnPress does
			// not scroll; any other index returns false and the caller scrolls to it.
			var sCardWep = ItemGameObjectList[Hit_seq].GetComponent<WeaponCard>();
			if (OnInvenItemClick != null)
			{
				OnInvenItemClick(sCardWep);
			}
			return true;
		}
		return false;
	}
}
