/// <summary>
/// The platform (social network) friend scene's data; nothing reads it yet.
/// </summary>
public class PlatforFriendScene
{
}
