using System.Globalization;
using UnityEngine;

/// <summary>
/// What the requests tell the server about this device and build, read from the engine:
/// language, device id and model, OS, app version, platform and market.
/// </summary>
public static class DeviceUtil
{
	/// <summary>
	/// "ja" and "ko" for Japanese and Korean; every other language is "en".
	/// </summary>
	public static string GetLanguage()
	{
		if (Application.systemLanguage == SystemLanguage.Japanese)
			return "ja";
		if (Application.systemLanguage == SystemLanguage.Korean)
			return "ko";
		return "en";
	}

	public static string getUUID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// One build carries one version, whatever platform is asked for.
	/// </summary>
	public static string getAppVersion(GPlatformType platformType)
	{
		return Application.version;
	}

	public static string getAppTermVer()
	{
		return getAppVersion(GPlatformType.Auto);
	}

	public static string getGCMVersion()
	{
		return getAppVersion(GPlatformType.Android);
	}

	/// <summary>
	/// The GPlatformType number of the running platform; desktops other than the Mac editor are
	/// WINDOW.
	/// </summary>
	public static int getAppPlatForm()
	{
		if (Application.platform == RuntimePlatform.Android)
			return (int)GPlatformType.Android;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			return (int)GPlatformType.iOS;
		if (Application.platform == RuntimePlatform.OSXEditor)
			return (int)GPlatformType.MAC;
		return (int)GPlatformType.WINDOW;
	}

	/// <summary>
	/// The MarketType number: the App Store on iOS, Google Play elsewhere.
	/// </summary>
	public static int GetMarkettype()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer)
			return (int)MarketType.appstore;
		return (int)MarketType.google;
	}

	public static string GetCountryCode()
	{
		return RegionInfo.CurrentRegion.TwoLetterISORegionName;
	}

	/// <summary>
	/// Empty: no push registration id is kept on the device (GCMMannager only logs the one it
	/// gets, and iOSPushManager has no token).
	/// </summary>
	public static string GetPushKey()
	{
		return string.Empty;
	}

	public static string GetDeviceModel()
	{
		return SystemInfo.deviceModel;
	}

	public static string GetOsVer()
	{
		return SystemInfo.operatingSystem;
	}

	/// <summary>
	/// A lost account is found again by the device's id.
	/// </summary>
	public static string GetPasswordLostId()
	{
		return getUUID();
	}
}
