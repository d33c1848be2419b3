/// <summary>
/// The states of a weapon card, in groups for the card's fields: Ace (NOT_ACE_CARD/ACE_CARD, also
/// called Normal/Ace), FillOrEmpty, whereCardIn, isEquiped and SelState.
/// </summary>
public enum CardProperty
{
	// Ace 무기
	NOT_ACE_CARD = 0,
	ACE_CARD = 1,
	Normal = NOT_ACE_CARD,
	Ace = ACE_CARD,

	// 장착된 상태
	EMPTY_CARD = 2,
	FILL_CARD = 3,

	// 카드의 소속 정보
	INVEN_IN_CARD = 4,
	SLOT_IN_CARD = 5,
	UPGRADE_BASE_CARD = 6,
	STUFF_BASE_CARD = 7,
	SELL_GRID_CARD = 8,
	GACHA_GRID_CARD = 9,

	// 장착 정보
	NONE_EQUIP = 10,
	EQUIPED = 11,

	// 선택 정보
	NONE_SELECT_CARD = 12,
	SELECT_CARD = 13,
}
