/// <summary>
/// Four maintenance access levels numbered 0 to 3, from None to All_Close.
/// </summary>
public enum ServerMaintenanceOpenLevel
{
	None = 0,
	All_Open = 1,
	Dev_Only_Open = 2,
	All_Close = 3,
}
