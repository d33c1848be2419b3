/// <summary>
/// How a term's value is compared with its compare value. GRATER passes at or above it, the
/// LITTLE values at or below it, SAME and INT on equality. The "at or below" values sit right
/// after GRATER, so TestSimuator's "&lt;= C_TERM_SMALL_EQUAL" test, made after GRATER, picks the
/// same ones WeaponSlot names.
/// </summary>
public enum ComboTermValueType
{
	C_TERM_GRATER = 0,
	C_TERM_LITTLE = 1,
	C_TERM_LITTLE_EQU = 2,
	C_TERM_SMALL_EQUAL = 2,
	C_TERM_SAME = 3,
	C_TERM_INT = 4,
}
