/// <summary>
/// A callback that gets one number from a server reply (e.g. the seconds left).
/// </summary>
public delegate void BaseDelegate1(int value);
