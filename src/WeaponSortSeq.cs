/// <summary>
/// Eleven weapon sort orders numbered 0 to 10, most of them high/low pairs.
/// </summary>
public enum WeaponSortSeq
{
	Gain = 0,
	Hp_High = 1,
	Hp_Low = 2,
	Atk_High = 3,
	Atk_low = 4,
	Cost_High = 5,
	Cost_Low = 6,
	Grade_High = 7,
	Grade_Low = 8,
	Weapon_Kind = 9,
	Weapon_Equip = 10,
}
