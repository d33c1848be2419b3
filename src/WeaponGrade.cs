/// <summary>
/// Grade codes run from 5000 (NONE) to 5006, with each _PLUS grade one above its base grade.
/// </summary>
public enum WeaponGrade
{
	NONE = 5000,
	NORMAL = 5001,
	NORMAL_PLUS = 5002,
	RARE = 5003,
	RARE_PLUS = 5004,
	SUPER_RARE = 5005,
	SUPER_RARE_PLUS = 5006,
}
