/// <summary>
/// Which crafting effect plays: the two super rare grades have their own, every other grade Normal.
/// </summary>
public enum CraftGrade
{
	Normal = 0,
	SuperRare = 1,
	SupreRarePlus = 2,
}
