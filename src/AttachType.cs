/// <summary>
/// Which anchor a weapon model is attached by: the battle pose or the explore pose.
/// </summary>
public enum AttachType
{
	ForBattle = 0,
	ForExplore = 1,
}
