/// <summary>
/// Three spirit elements numbered 1 to 3, with None at 0 and Max at 4.
/// </summary>
public enum SpiritType
{
	None = 0,
	Fire = 1,
	Wind = 2,
	Sunder = 3,
	Max = 4,
}
