/// <summary>
/// A callback with no arguments: a timer ran out, or a server reply has been applied.
/// </summary>
public delegate void BaseDelegate();
