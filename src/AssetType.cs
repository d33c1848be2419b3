/// <summary>
/// The kind of loaded asset, to unload all of one kind at once.
/// </summary>
public enum AssetType
{
	Weapon = 0,
	Spirite_icon = 1,
}
