/*
 * Holds one weapon card's stats and its place in the UI, and builds its icon. One of several Set*
 * initializers fills the card for a deck slot, inventory, upgrade base, gacha grid or upgrade
 * grid. Most of them look up the Weapon through WeaponManager by index, copy the per-card values
 * (level, limit count, legendry flag, key), and then derive MaxLV, Atk and HP from that Weapon.
 * Most then call a Make*Icon method, which fills cardObject. The mark and selection methods search
 * cardObject by child name, so they need a prior icon build. The static MakeCount is shared by
 * every card and is used in icon names and base-card ordering.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Linq;


public class WeaponCard : MonoBehaviour 
{
	public int	Cost;					// 获取需要的费用.
	public int	LV;					// 武器等级.
    /// <summary>
    /// Taken from Weapon.BaseLevel by the initializers, and 0 on empty or destroyed cards.
    /// </summary>
    public int  baseLv;
	public int Atk;						// 武器的攻击.
	public int HP;							// 武器的HP.
	/// <summary>
	/// Passed with legendry to GetMaxLV, so together they decide the level cap.
	/// </summary>
	public int limitCount;
	public bool legendry;
	/// <summary>
	/// curExp, curExpRate and MaxExp are only stored and copied here, never derived.
	/// </summary>
	public int curExp;
	public int curExpRate;
	public int MaxExp;
	
	/// <summary>
	/// Cached when the card is initialized; isNoMoreEnchance recomputes the cap instead of reading
	/// this field.
	/// </summary>
	public int MaxLV;

    /// <summary>
    /// Initializers replace this default four-element array with the Weapon's own array reference.
    /// </summary>
    public WepSpirit[] spirit = new WepSpirit[4];
    /// <summary>
    /// Only CopyWeaponCard writes to this list, copying entries element by element.
    /// </summary>
    public List<string> AddUpEffect = new List<string>();
	public int wepKey;

	public int	uniq_idx;				// 武器的유니크 인덱스.
    public int skill_idx;

	public int	Slot_In_idx;			// 슬롯에 장착된 인덱스.
	public int set_idx;				// 서브덱에 무기 셋팅.
	public int making_ord_idx;			// 무기 추가 순서 인덱스.
	public bool isNew;					// 새로추가된 무기 
	public bool ismaxlevelover;
	
	public SpiritType ActiveSpirit;
	
	
	public GameObject CardIcon_AttachParent = null;	// 카드 아이콘 부모.
	public GameObject CardIcon = null;				// 카드 아이콘.
    public GameObject CardPictureLoading = null;    // 카드 아이콘 로딩 부모.
	public string CardHierarchyName;

	/// <summary>
	/// Children of the current icon, returned through SetWepIcon's out parameter; the marker
	/// lookups below iterate it.
	/// </summary>
	Transform[] cardObject;
	
	public Weapon		WeaponBasicInfo;
	public CardProperty	Ace;										// Ace 무기.
	public CardProperty FillOrEmpty;								// 장착된 상태.
	public CardProperty whereCardIn;								// 카드의 소속 정보.	
	public CardProperty isEquiped = CardProperty.NONE_EQUIP;		// 장착 정보.
	public CardProperty SelState = CardProperty.NONE_SELECT_CARD;	// 선택 정보.
	
	// 삭제 예약
	public bool ReservationRemove = false;
	
	//강화
	public CardUpgradeState upgrade_state;							// 무기 상태.
	public int OldLevel;											// 무기 레벨 업.
	public int OldMaxLevel;											// 무기 최대 레벨 업.
	public int Normalupgrade_rate;									// 무기 강화 확률.
	public int Addupgrade_rate;										// 무기 추가 강화 확률.
	public int Totalupgrade_rate;									// 무기 전체 강화 확률.
	public int upgrade_atk = 0;										// 무기 레벨 업된 애트.							
	public int upgrade_hp = 0;										// 무기 레벨 업된 헤스.
	public ItemType type;											// 무기 종류
	public bool isLimitUpgrade = false;								// 황색 강화 여부
	public int ShowCount;

	/// <summary>
	/// Shared across all cards; the initializers that increment it make later icon names and
	/// base-card order values distinct.
	/// </summary>
	private static int MakeCount = 0;

	/// <summary>
	/// Holds only the most recently spawned selection box.
	/// </summary>
	private GameObject Anchor_Selected_Box;
	
	/// <summary>
	/// Turns this card into an empty deck slot at inSlot in sub-deck _set_idx. No icon is built and
	/// AttackParent is not used. A fresh Weapon keeps WeaponBasicInfo non-null.
	/// </summary>
	public void SetWeaponSlotEmptyCard(GameObject AttackParent, int inSlot, int _set_idx)
	{
		whereCardIn		= CardProperty.SLOT_IN_CARD;
		FillOrEmpty		= CardProperty.EMPTY_CARD;

		Cost			= 0;			// 비용

		baseLv = 0;
		LV				= 0;			// 레벨
		Atk				= 0;			// 공격
		HP				= 0;			// 체력

		uniq_idx		= 0;			// 유누끄 인덱스
	
		skill_idx		= 0;
		wepKey			= 0;

		limitCount	= 0;
		legendry	= false;
		Slot_In_idx		= inSlot;		// 슬롯 인덱스

		Ace				= CardProperty.NOT_ACE_CARD;	// 에이스 여부

		set_idx			= _set_idx;		// 서브덱 인덱스
		
		WeaponBasicInfo = new Weapon();
	}

	/// <summary>
	/// Copies Target's values field by field. The spirit array is shared with Target rather than
	/// cloned, and CardIcon and cardObject are not copied, so this card keeps its own icon.
	/// </summary>
	public void CopyWeaponCard(WeaponCard Target)
	{
		Cost			= Target.Cost;			// 비용

		LV				= Target.LV;			// 레벨
        baseLv          = Target.baseLv;
		Atk				= Target.Atk;			// 공격
		HP				= Target.HP;			// 체력

		limitCount = Target.limitCount;
		legendry = Target.legendry;
		curExp = Target.curExp;
		MaxExp = Target.MaxExp;
		curExpRate = Target.curExpRate;
		MaxLV = Target.MaxLV;
		
		wepKey = Target.wepKey;
		uniq_idx		= Target.uniq_idx;			// 유누끄 인덱스
		skill_idx		= Target.skill_idx;
		Slot_In_idx		= Target.Slot_In_idx;		// 슬롯 인덱스
		set_idx			= Target.set_idx;			// 서브덱 인덱스
		making_ord_idx	= Target.making_ord_idx;	// 만들어진 순서
		isNew			= Target.isNew;				// 새로추가되었냐..
		spirit = Target.spirit;
		ActiveSpirit = Target.ActiveSpirit;
		
		WeaponBasicInfo = Target.WeaponBasicInfo;
		
		Ace				=Target.Ace;					// 에이스 여부
		FillOrEmpty		=Target.FillOrEmpty ;			// 장착 상태
		whereCardIn		=Target.whereCardIn;			// 카드의 소속 정보
		
		isEquiped		=Target.isEquiped ;				// 장착 정보
		SelState		=Target.SelState ;				// 선택 정보
		
		//강화
		upgrade_state	=Target.upgrade_state ;			// 무기 상태
		OldLevel		=Target.OldLevel ;				// 무기 레벨 업
		OldMaxLevel		=Target.OldMaxLevel ;			// 무기 최대 레벨
		Normalupgrade_rate=Target.Normalupgrade_rate ;	// 무기 강화 확률
		Totalupgrade_rate=Target.Totalupgrade_rate ;	// 무기 전체 강화 확률
		upgrade_atk		=Target.upgrade_atk ;			// 무기 레벨 업 된 애트
		upgrade_hp		=Target.upgrade_hp ;			// 무기 레벨 업 된 헤스
		type			= Target.type;
		isLimitUpgrade = Target.isLimitUpgrade;
		ShowCount = Target.ShowCount;
        this.AddUpEffect.Clear();
        // ToList takes a snapshot and adds each entry to this card's own list, so the two cards do
        // not share one list.
        Target.AddUpEffect.ToList().ForEach(obj => { this.AddUpEffect.Add(obj); });
	}

	//슬롯 카드 장착중인카드..
	public void SetWeaponFillSlotCard(GameObject AttackParent, int inSlot, int _set_idx, WeaponCard Card,bool isShow, bool DontMakeIcon )
	{
		whereCardIn		= CardProperty.SLOT_IN_CARD;
		FillOrEmpty		= CardProperty.FILL_CARD;
		
		Weapon wp = WeaponManager.Instance.getWeaponInfo(Card.uniq_idx);
		WeaponBasicInfo = wp;
		
		Cost			= wp.SpendCost;			// 비용	

		baseLv = wp.BaseLevel;

		LV				= Card.LV;			// 레벨

		limitCount = Card.limitCount;
		legendry = Card.legendry;
		
		uniq_idx		= wp.uniq_idx;			// 유누끄 인덱스
	
		//스킬 세팅
		spirit = wp.spirit;
		
		Slot_In_idx		= inSlot;		// 슬롯 인덱스

		Ace				= Card.Ace;	// 에이스 여부

		isNew			= Card.isNew;
		
		wepKey			= Card.wepKey;
		set_idx			= _set_idx;		// 서브덱 인덱스
		isEquiped		= CardProperty.EQUIPED;

		// Must come after LV, legendry and limitCount are assigned, because all three derived
		// values read them.
		MaxLV			= wp.GetMaxLV(legendry, limitCount);
		Atk = wp.GetAttack(this.LV, legendry);
		HP = wp.GetHP(this.LV, legendry);
		ReservationRemove = false;

		if(!DontMakeIcon)
			MakeSlotCardIcon(AttackParent,isShow);
	}

	//무기 소모품 카드
	public void SetWeaponStuffInvenCard( int weapon_idx, GameObject AttachParent, int _wepKey, int curLv, int _LimitCount, bool _legendry, bool isSelected, int getTime )
	{
		Weapon wp = WeaponManager.Instance.getWeaponInfo( weapon_idx );
		
		Cost			= wp.SpendCost;			// 비용	
        baseLv = wp.BaseLevel;
		uniq_idx		= wp.uniq_idx;			// 유누끄 인덱스
	
		//스킬 세팅
		spirit = wp.spirit;

		LV				= curLv;			// 레벨

		limitCount = _LimitCount;
		legendry = _legendry;

		Slot_In_idx = 0;						// 슬롯 인덱스

		Ace				= CardProperty.NOT_ACE_CARD;	// 에이스 여부

		FillOrEmpty = CardProperty.FILL_CARD;

		whereCardIn = CardProperty.INVEN_IN_CARD;
		
		WeaponBasicInfo = wp;

		wepKey = _wepKey;

		making_ord_idx =  getTime; //청약서버에서 받음!
		// 100 is the unequipped set index; SetDisEquipMark uses the same value.
		set_idx			= 100;			// 서브덱 인덱스(무기는 100)
		
		MaxLV			= wp.GetMaxLV(legendry, limitCount);
		
		Atk				= wp.GetAttack(LV, _legendry);			// 공격
		
		HP				= wp.GetHP(LV, _legendry);			// 체력

		// SelState is set here as well, because SetSelected only changes it when the icon has an
		// Added_Mark child.
		if(isSelected)
		{
			SelState = CardProperty.SELECT_CARD;
		}
		else
		{
			SelState = CardProperty.NONE_SELECT_CARD;
		}

		ReservationRemove = false;

		MakeInvenCardIcon(AttachParent);
		// Runs after MakeInvenCardIcon, since SetSelected walks the cardObject that the icon build
		// just filled.
		SetSelected(isSelected);
	}
	
	//무기 인벤 카드
	public void SetWeaponCardInfo( int weapon_idx, GameObject AttachParent, int _wepKey, int curLv, int _LimitCount, bool _legendry)
	{
		Weapon wp = WeaponManager.Instance.getWeaponInfo(weapon_idx);
		
		Cost			= wp.SpendCost;			// 비용	
        baseLv = wp.BaseLevel;
		uniq_idx		= wp.uniq_idx;			// 유누끄 인덱스
	
		//스킬 세팅
		spirit = wp.spirit;

		LV				= curLv;			// 레벨

		limitCount = _LimitCount;
		legendry = _legendry;

		Slot_In_idx = 0;						// 슬롯 인덱스

		Ace				= CardProperty.NOT_ACE_CARD;	// 에이스 여부

		FillOrEmpty = CardProperty.FILL_CARD;

		whereCardIn = CardProperty.INVEN_IN_CARD;
		
		WeaponBasicInfo = wp;

		wepKey = _wepKey;

		set_idx			= 100;			// 서브덱 인덱스(무기는 100)
		
		MaxLV			= wp.GetMaxLV(legendry, limitCount);
		
		Atk				= wp.GetAttack(LV, _legendry);			// 공격
		
		HP				= wp.GetHP(LV, _legendry);			// 체력

		ReservationRemove = false;
		
		MakeCount++;
	}
		
	//무기 인벤 카드
	public void SetWeaponInvenCard( int weapon_idx, GameObject AttachParent, int _wepKey, int curLv, int _LimitCount, bool _legendry,int getTime, int _exprate)
	{
		// Stores the exp rate, then delegates everything else to the seven-argument overload.
		curExpRate = _exprate;
		SetWeaponInvenCard(weapon_idx, AttachParent, _wepKey, curLv, _LimitCount, _legendry, getTime);
    }
	
	//무기 인벤 카드
	public void SetWeaponInvenCard( int weapon_idx, GameObject AttachParent, int _wepKey, int curLv, int _LimitCount, bool _legendry, int getTime)
	{
		Weapon wp = WeaponManager.Instance.getWeaponInfo(weapon_idx);
		
		Cost			= wp.SpendCost;			// 비용	
        baseLv = wp.BaseLevel;
		uniq_idx		= wp.uniq_idx;			// 유누끄 인덱스
	
		//스킬 세팅
		spirit = wp.spirit;

		LV				= curLv;			// 레벨

		limitCount = _LimitCount;
		legendry = _legendry;

		Slot_In_idx = 0;						// 슬롯 인덱스

		Ace				= CardProperty.NOT_ACE_CARD;	// 에이스 여부

		FillOrEmpty = CardProperty.FILL_CARD;

		whereCardIn = CardProperty.INVEN_IN_CARD;
		
		WeaponBasicInfo = wp;

		wepKey = _wepKey;

		making_ord_idx =  getTime; //청약서버에서 받음!
		
		set_idx			= 100;			// 서브덱 인덱스(무기는 100)
		
		MaxLV			= wp.GetMaxLV(legendry, limitCount);
		
		Atk				= wp.GetAttack(LV, _legendry);			// 공격
		
		HP				= wp.GetHP(LV, _legendry);			// 체력

		MakeInvenCardIcon(AttachParent);

		ReservationRemove = false;
	}

	//무기 인벤 카드
	public void SetWeaponInvenCardLoadedIcon( int weapon_idx, GameObject AttachParent, int _wepKey, int curLv, int _LimitCount, bool _legendry, int getTime, int exprate)
	{
		// Stores the exp rate, then delegates to the seven-argument overload below.
		curExpRate = exprate;
		SetWeaponInvenCardLoadedIcon(weapon_idx, AttachParent, _wepKey, curLv, _LimitCount, _legendry, getTime);		
	}
	
	
	//무기 인벤 카드
	public void SetWeaponInvenCardLoadedIcon( int weapon_idx, GameObject AttachParent, int _wepKey, int curLv, int _LimitCount, bool _legendry, int getTime)
	{
		Weapon wp = WeaponManager.Instance.getWeaponInfo(weapon_idx);
		
		Cost			= wp.SpendCost;			// 비용	

        baseLv = wp.BaseLevel;

		uniq_idx		= wp.uniq_idx;			// 유누끄 인덱스
		
		//스킬 세팅
		spirit = wp.spirit;

		LV				= curLv;			// 레벨

		limitCount = _LimitCount;
		legendry = _legendry;

		Slot_In_idx = 0;						// 슬롯 인덱스

		Ace				= CardProperty.NOT_ACE_CARD;	// 에이스 여부

		FillOrEmpty = CardProperty.FILL_CARD;

		whereCardIn = CardProperty.INVEN_IN_CARD;
		
		WeaponBasicInfo = wp;

		wepKey = _wepKey;

		set_idx			= 100;			// 서브덱 인덱스(무기는 100)
		
		making_ord_idx =  getTime; //청약서버에서 받음!
		
		MaxLV			= wp.GetMaxLV(legendry, limitCount);
		
		Atk				= wp.GetAttack(LV, _legendry);			// 공격
		
		HP				= wp.GetHP(LV, _legendry);			// 체력

		MakeInvenCardIconLoaded(AttachParent);

		ReservationRemove = false;
	}

	/// <summary>
	/// Recomputes the cap from WeaponBasicInfo using the current legendry and limitCount, so
	/// WeaponBasicInfo must be non-null. For example, LV 30 with a cap of 30 returns true.
	/// </summary>
	public bool isNoMoreEnchance()
	{
		int MaxLV = WeaponBasicInfo.GetMaxLV(this.legendry, this.limitCount);
		if(this.LV >=  MaxLV)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	//무기 인벤 카드
	// 주무기 카드.
	public void SetWeaponBaseCard( int weapon_idx, GameObject AttachParent, int _wepKey, int curLv, int _LimitCount, bool _legendry, int _curExp, int _MaxExp, int _curExpRate)
	{
		Weapon wp = WeaponManager.Instance.getWeaponInfo( weapon_idx );

		if(wp == null) //빈 무기
		{
			Cost			= 0;			// 비용	
            baseLv = 0;

			Atk = 0;
			HP = 0;

			uniq_idx = 0;

			LV = 1;

			FillOrEmpty = CardProperty.EMPTY_CARD;
		}
		else
		{
			Cost			= wp.SpendCost;			// 비용	
            baseLv = wp.BaseLevel;

			uniq_idx		= wp.uniq_idx;			// 유누끄 인덱스

			FillOrEmpty = CardProperty.FILL_CARD;

			// Uses the parameters rather than the fields, because legendry and limitCount are only
			// assigned further down.
			MaxLV			= wp.GetMaxLV(_legendry, _LimitCount);

			LV				= curLv;			// 레벨



			//스킬 세팅
			spirit = wp.spirit;

			Atk				= wp.GetAttack(LV, _legendry);			// 공격
			
			HP				= wp.GetHP(LV, _legendry);			// 체력
		}

		curExp = _curExp;
		MaxExp = _MaxExp;
		curExpRate = _curExpRate;
		limitCount = _LimitCount;
		legendry = _legendry;

		Slot_In_idx = 0;						// 슬롯 인덱스

		Ace				= CardProperty.NOT_ACE_CARD;	// 에이스 여부

		

		whereCardIn		= CardProperty.UPGRADE_BASE_CARD;
		
		WeaponBasicInfo = wp;

		wepKey = _wepKey;

		

		// Takes the counter's value before the increment at the end of this method, so consecutive
		// base cards get increasing order values.
		making_ord_idx =  MakeCount;
		set_idx			= 100;			// 서브덱 인덱스(무기는 100)
		ReservationRemove = false;

		//아이콘의 경우 이미지를 확인후 만들어준다..
		MakeBaseCardIcon(AttachParent);
		
		MakeCount++;
	}

	/// <summary>
	/// Rebuilds the base card from an existing card. There is no null check on the looked-up
	/// Weapon, and MakeCount is not advanced.
	/// </summary>
	public void SetWeaponBaseCard( GameObject AttachParent, WeaponCard card)
	{

		Weapon wp = WeaponManager.Instance.getWeaponInfo( card.uniq_idx);
		

		Cost			= wp.SpendCost;			// 비용	
        baseLv = wp.BaseLevel;

		uniq_idx		= wp.uniq_idx;			// 유누끄 인덱스

		FillOrEmpty = CardProperty.FILL_CARD;

		//스킬 세팅
		spirit = wp.spirit;

		curExp = card.curExp;
		MaxExp = card.MaxExp;
		curExpRate = card.curExpRate;

		LV				= card.LV;			// 레벨
		limitCount = card.limitCount;
		legendry = card.legendry;

		Slot_In_idx = 0;						// 슬롯 인덱스

		Ace				= CardProperty.NOT_ACE_CARD;	// 에이스 여부

		

		whereCardIn		= CardProperty.UPGRADE_BASE_CARD;
		
		WeaponBasicInfo = wp;

		wepKey = card.wepKey;

		

		set_idx			= 100;			// 서브덱 인덱스(무기는 100)
		ReservationRemove = false;

		isNew			= card.isNew;
		
		MaxLV			= wp.GetMaxLV(legendry, limitCount);
		
		Atk				= wp.GetAttack(LV, legendry);			// 공격
		
		HP				= wp.GetHP(LV, legendry);			// 체력

		//아이콘의 경우 이미지를 확인후 만들어준다..
		MakeBaseCardIcon(AttachParent);
	}


	//제료 선택
	public void SetWeaponGachaCard( GameObject AttachParent, WeaponCard card)
	{

		Weapon wp = WeaponManager.Instance.getWeaponInfo( card.uniq_idx);
		

		Cost			= wp.SpendCost;			// 비용	
        baseLv = wp.BaseLevel;
		uniq_idx		= wp.uniq_idx;			// 유누끄 인덱스
		
		FillOrEmpty = CardProperty.FILL_CARD;


		Totalupgrade_rate = card.Totalupgrade_rate;

		//스킬 세팅
		spirit = wp.spirit;

		curExp = card.curExp;
		MaxExp = card.MaxExp;
		curExpRate = card.curExpRate;

		LV				= card.LV;			// 레벨
		limitCount = card.limitCount;
		legendry = card.legendry;

		Slot_In_idx = 0;						// 슬롯 인덱스
		isNew = card.isNew;

		Ace				= CardProperty.NOT_ACE_CARD;	// 에이스 여부

		whereCardIn		= CardProperty.GACHA_GRID_CARD;
		
		WeaponBasicInfo = wp;

		wepKey = card.wepKey;
		making_ord_idx = card.making_ord_idx;

		
		
		set_idx			= 100;			// 서브덱 인덱스(무기는 100)

		MaxLV			= wp.GetMaxLV(legendry, limitCount);
		
		Atk				= wp.GetAttack(LV, legendry);			// 공격
		
		HP				= wp.GetHP(LV, legendry);			// 체력
		ReservationRemove = false;

		//아이콘의 경우 이미지를 확인후 만들어준다..
		MakeInvenGaChaCardIcon(AttachParent);

		MakeCount++;
	}
	
	/// <summary>
	/// Copies card into an upgrade grid card. The caller chooses whereCardIn, and the icon gets
	/// drag and event components.
	/// </summary>
	public void SetWeaponUpgradnGridCard( GameObject AttachParent, WeaponCard card, CardProperty _whereCardIn)
	{

		Weapon wp = WeaponManager.Instance.getWeaponInfo( card.uniq_idx);
		

		Cost			= wp.SpendCost;			// 비용	
        baseLv = wp.BaseLevel;
		
		spirit = wp.spirit;

		uniq_idx		= wp.uniq_idx;			// 유누끄 인덱스
		
		FillOrEmpty = CardProperty.FILL_CARD;

		curExp = card.curExp;
		MaxExp = card.MaxExp;
		curExpRate = card.curExpRate;

		LV				= card.LV;			// 레벨
		limitCount = card.limitCount;
		legendry = card.legendry;

		Slot_In_idx = 0;						// 슬롯 인덱스

		Ace				= CardProperty.NOT_ACE_CARD;	// 에이스 여부

		whereCardIn		= _whereCardIn;
		
		WeaponBasicInfo = wp;

		wepKey = card.wepKey;
		making_ord_idx = card.making_ord_idx;

		
		
		set_idx			= 100;			// 서브덱 인덱스(무기는 100)
		isNew			= card.isNew;
		
		MaxLV			= wp.GetMaxLV(legendry, limitCount);
		
		Atk				= wp.GetAttack(LV, legendry);			// 공격
		
		HP				= wp.GetHP(LV, legendry);			// 체력

		//아이콘의 경우 이미지를 확인후 만들어준다..
		MakeNormalCardIcon(AttachParent);
		ReservationRemove = false;
		MakeCount++;
	}

	/// <summary>
	/// Shows the first wep_Choice child only when the card is equipped, and sets its set-number
	/// sprite.
	/// </summary>
	public void SetEquipMark()
	{
		foreach( Transform child in cardObject )
		{
			if( child.name.Equals("wep_Choice") )
			{			
				if( isEquiped == CardProperty.EQUIPED )
				{
					child.gameObject.SetActive(true);

					this.SpriteSetEquipNumber(child.gameObject);
				}
				else
				{								
					child.gameObject.SetActive(false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// set_idx is zero-based, so set_idx 0 shows "Set1_Selected". The great-battle weapon scene
	/// uses one shared sprite instead. MakePixelPerfect resizes the sprite to the new image.
	/// </summary>
	private void SpriteSetEquipNumber(GameObject temp)
	{
		UISprite obj = temp.GetComponent<UISprite>();

		if (SceneManager.GetCurrentSceneInfo() == SCENE_INFO.GREATBATTLE_WEP_SCENE)		obj.spriteName = string.Format("Selected_Icon");
		else																			obj.spriteName = string.Format("Set{0}_Selected", set_idx+1);

		obj.MarkAsChanged();
		obj.MakePixelPerfect();
	}

	/// <summary>
	/// Clears the equipped state and resets set_idx to 100, the unequipped value, before hiding the
	/// marker.
	/// </summary>
	public void SetDisEquipMark()
	{
		isEquiped = CardProperty.NONE_EQUIP;
		set_idx = 100;
		
		foreach( Transform child in cardObject )
		{
			if( child.name.Equals("wep_Choice") )
			{			
				
				child.gameObject.SetActive(false);
				break;
			}
		}
			
	}

	//무기 장착 과 숫자세팅!
	public void SetEquipWeapon( int set_num )
	{
		isEquiped = CardProperty.EQUIPED;
		set_idx = set_num;
		
		foreach( Transform child in cardObject )
		{
			if( child.name.Equals("wep_Choice") )
			{
				SpriteSetEquipNumber( child.gameObject );
				child.gameObject.SetActive(true);
				break;
			}
		}
	
	}

	
	//아이콘..
	public void MakeSlotCardIcon(GameObject AttackParent, bool isShow)
	{
		// An empty slot returns here with CardIcon untouched.
		if( FillOrEmpty == CardProperty.EMPTY_CARD ) return;
		
		CardIcon = Extensions.SetWepIcon( out cardObject,WeaponBasicInfo,AttackParent,false,false,true,true,false, LV, legendry);

		// The name uses the current MakeCount without advancing it.
		CardIcon.name = "icon_" + uniq_idx + "_" + Slot_In_idx + "_" + MakeCount;

		CardHierarchyName = CardIcon.name;
		
		// Stat text is drawn on the icon only in the inventory-edit scene.
		if( SceneManager.GetCurrentSceneInfo() == SCENE_INFO.INVENTROYEDIT )
		{
			Extensions.SetCardIconState(CardIcon, Atk, HP, LV);
		}
		
		// The icon is created and then shown or hidden according to isShow.
		CardIcon.SetActive(isShow);

	}
	
	//아이콘..
	public void MakeBaseCardIcon(GameObject parent)
	{
		// An empty base card returns before the previous icon is destroyed.
		if( FillOrEmpty == CardProperty.EMPTY_CARD ) return;
		
		//올라갈 무기 바뀌면 아이콘 다시 만들어줌.
		if( CardIcon != null )
		{			
			// A previous icon is destroyed first, so switching the base weapon leaves one icon
			// under the parent.
			MonoBehaviour.DestroyObject(CardIcon);
			CardIcon = null;
		}
		

		CardIcon = Extensions.SetWepIcon( out cardObject,WeaponBasicInfo,parent,false,true,true,true,false, LV, legendry);
			
		// The name ends with the parent object's string form, not with MakeCount.
		CardIcon.name = "icon_" + uniq_idx + "_"+ Slot_In_idx + "_" + parent ;
		CardHierarchyName = CardIcon.name;
	}

	public void SetSelected(bool isSelected)
	{
		// Does not stop at the first match; every child named Added_Mark is toggled.
		foreach( Transform child in cardObject )
		{
			if( child.name.Equals("Added_Mark") )
			{			
				if( isSelected ) 
				{
					SelState = CardProperty.SELECT_CARD;
					child.gameObject.SetActive(true);
				}
				else 
				{
					SelState = CardProperty.NONE_SELECT_CARD;					
					child.gameObject.SetActive(false);
				}
			}
		}
	}

	/// <summary>
	/// Each selection spawns a new box under every Anchor_Selected child; deselecting destroys only
	/// the box held in Anchor_Selected_Box.
	/// </summary>
	public void AnchorSetSelected(bool isSelected)
	{
		foreach( Transform child in cardObject )
		{
			if( child.name.Equals("Anchor_Selected") )
			{			
				if( isSelected )
				{
					Anchor_Selected_Box = Extensions.AddChildToParentTypeNGUI("Prefabs/WepPrefabs/Card_select_Box",child.gameObject);
				}
				else 
				{
					Object.DestroyObject(Anchor_Selected_Box);
				}

				
			}
		}
	}

	//아이콘..
	public void MakeNormalCardIcon(GameObject parent)
	{	
		//카드가 비었으면 리턴..
		if( FillOrEmpty == CardProperty.EMPTY_CARD ) return;
		
		// Same icon flags as MakeBaseCardIcon, but any earlier icon is not destroyed here.
		CardIcon = Extensions.SetWepIcon( out cardObject,WeaponBasicInfo,parent,false,true,true,true,false, LV, legendry);
			
		CardIcon.name = "icon_" + uniq_idx + "_"+ Slot_In_idx + "_" + MakeCount ;
	
		CardHierarchyName = CardIcon.name;
		
		Extensions.SetCardIconState(CardIcon, Atk, HP, LV); 
		
		// Drag and event components are added so the icon scrolls and reports taps in the upgrade
		// grid.
		CardIcon.AddComponent<UIDragPanelContents>();

		CardIcon.AddComponent<NormalGridEventSender>(); //무기 업그레이드 용 이벤트 센더 붙이기
	}

	/// <summary>
	/// Uses the SetWepIcon overload that also fills CardIcon_AttachParent, with the final flag set
	/// to true.
	/// </summary>
	public void MakeInvenGaChaCardIcon(GameObject parent)
	{	
		//카드가 비었으면 리턴..
		if( FillOrEmpty == CardProperty.EMPTY_CARD ) return;
		
		CardIcon = Extensions.SetWepIcon(ref CardIcon_AttachParent, out cardObject, WeaponBasicInfo, parent, false, true, true, true, true, true, LV, legendry);
			
		CardIcon.name = "icon_" + uniq_idx + "_"+ Slot_In_idx + "_" + MakeCount ;
	
		CardHierarchyName = CardIcon.name;
		
		Extensions.SetCardIconState(CardIcon, Atk, HP, LV); 
	}
	
	
	//아이콘..
	public void MakeInvenCardIcon(GameObject parent)
	{	
		//카드가 비었으면 리턴..
		if( FillOrEmpty == CardProperty.EMPTY_CARD ) return;
		

		// Same overload as the gacha icon, but with the final flag set to false.
		CardIcon = Extensions.SetWepIcon(ref CardIcon_AttachParent,out cardObject,WeaponBasicInfo,parent,false,true,true,true,true,false, LV, legendry);
			
		CardIcon.name = "icon_" + uniq_idx + "_"+ Slot_In_idx + "_" + MakeCount ;
	
		CardHierarchyName = CardIcon.name;
		
		Extensions.SetCardIconState(CardIcon, Atk, HP, LV);
	}
	
	public void MakeInvenCardIconLoaded(GameObject parent)
	{	
		//카드가 비었으면 리턴..
		if( FillOrEmpty == CardProperty.EMPTY_CARD ) return;
		

		// Differs from MakeInvenCardIcon only in the last flag passed to SetWepIcon, which is true
		// here.
		CardIcon = Extensions.SetWepIcon(ref CardIcon_AttachParent,out cardObject,WeaponBasicInfo,parent,false,true,true,true,true,true, LV, legendry);
			
		CardIcon.name = "icon_" + uniq_idx + "_"+ Slot_In_idx + "_" + MakeCount ;
	
		CardHierarchyName = CardIcon.name;
		
		Extensions.SetCardIconState(CardIcon, Atk, HP, LV);
	}

	//카드 날림
	public void DestoryCard()
	{
		// Runs first, while cardObject still points at the icon's children, so the equip marker is
		// hidden and set_idx is reset to 100.
		SetDisEquipMark();
		FillOrEmpty = CardProperty.EMPTY_CARD ;
		Ace = CardProperty.NOT_ACE_CARD;

		Cost = 0;

		baseLv = 0;

		LV = 0;
		Atk = 0;
		HP = 0;

		uniq_idx = 0;
	
		skill_idx = 0;
		wepKey = 0;

		limitCount = 0;
		legendry = false;
		Ace = CardProperty.NOT_ACE_CARD;

		making_ord_idx = 0;
		
		// The icon is destroyed and the reference cleared; cardObject still holds the old
		// children.
		GameObject.Destroy(CardIcon);
		CardIcon = null;
	}

	public void SetCardIconActive(bool isShow)
	{
		// Empty cards are skipped; a filled card needs a built icon, or CardIcon is null.
		if( FillOrEmpty == CardProperty.EMPTY_CARD ) return;
		
		CardIcon.SetActive(isShow);
	}
}
