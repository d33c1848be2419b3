/// <summary>
/// The condition a combo term checks, as the combo term sheet gives it in its term columns. 0 marks
/// a slot with nothing to check, which always passes (WeaponSlot reads it as C_SKILL_USE,
/// TestSimuator as None); the rest follow in the order the checkers test them.
/// </summary>
public enum ComboTerm
{
	None = 0,
	C_SKILL_USE = 0,
	C_WEP_INDEX = 1,			// 지정된 무기 장착
	C_EQUIP_WEP = 2,			// 장착 무기 수
	C_WEP_COST = 3,				// 지정된 Cost의 무기 수
	C_SUM_WEP_COST = 4,			// Cost 합
	C_WEP_GRADE = 5,			// 지정된 Grade의 무기 수
	C_SUM_WEP_GRADE = 6,		// Grade 합
	C_SKILL_TYPE = 7,			// 같은 스킬 타입 무기 수
	C_LIMITED = 8,				// 상한 돌파 최대 무기 수
	C_KIRA = 9,					// 전설 무기 수
	C_GROWING_TYPE = 10,		// 같은 성장 타입 무기 수
	C_WEP_TYPE = 11,			// 지정된 무기 타입 수
	C_FIRE_ELEMENT = 12,		// 불 속성 합
	C_WIND_ELEMENT = 13,		// 바람 속성 합
	C_THUNDER_ELEMENT = 14,		// 번개 속성 합
	FIRE_ELEMENT_COMBO = 15,	// 불 속성 활성 시 속성 합
	WIND_ELEMENT_COMBO = 16,	// 바람 속성 활성 시 속성 합
	THUNDER_ELEMENT_COMBO = 17,	// 번개 속성 활성 시 속성 합
}
