/// <summary>
/// The page layout of a collection entry: "A_Type" in the collection sheet, or any other value.
/// </summary>
public enum CollectAnchorType
{
	AType = 0,
	BType = 1,
}
