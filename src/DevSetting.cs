/// <summary>
/// For developer only.
/// </summary>
public static class DevSetting
{
    public static bool isONCollectedAbdStory    = false;
    public static bool isNoUseAssetBundle       = false;
    public static bool isNoUseTextAssetBundle   = false;
    public static bool isPoweredLocalGameData   = false;
    public static bool isONDebug                = false;
    public static bool isUseFaceBookLogin       = false;
    /// <summary>
    /// ClearPop checks this for CLIENT_ONNY to use a fixed next area and force the scenario path
    /// instead of the server's answer.
    /// </summary>
    public static ServerType serverType         = ServerType.REAL_SERVER;
}
