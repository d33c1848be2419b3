/// <summary>
/// Connection states: None at zero, then connecting, error and reconnecting.
/// </summary>
public enum SimpleNetState
{
	None = 0,
	Connecting = 1,
	Error = 2,
	Reconnecting = 3,
}
