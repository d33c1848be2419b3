/// <summary>
/// Whether the cheer history list is shown or being edited.
/// </summary>
public enum CheerHistoryState
{
	View = 0,
	Edit = 1,
}
