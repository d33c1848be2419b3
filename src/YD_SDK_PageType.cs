/// <summary>
/// Six page kinds numbered 0 to 5, with None at zero.
/// </summary>
public enum YD_SDK_PageType
{
	None = 0,
	CS = 1,
	ManToManQA = 2,
	FAQ = 3,
	EVENT = 4,
	NOTICE = 5,
}
