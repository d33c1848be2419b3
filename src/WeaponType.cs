/// <summary>
/// Weapon kind codes step by 10000 from 710000 to 760000; EMPTY alone is 0.
/// </summary>
public enum WeaponType
{
	EMPTY = 0,
	SWORD = 710000,
	AXE = 720000,
	BOW = 730000,
	GUN = 740000,
	MACE = 750000,
	SPEAR = 760000,
}
