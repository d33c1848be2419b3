/// <summary>
/// Two charge kinds starting at 1; no member is 0, so the default value matches neither.
/// </summary>
public enum TutoChargeType
{
	Stmina = 1,
	Soul = 2,
}
