/*
 * Each MakeData call writes the protocol's base fields into the caller's JSON object, nests it
 * under "data" beside the numeric "cmd", encrypts the JSON text with the passphrase and salt from
 * SimpleConnecter's settings, and puts the result in the form. The base fields are added to the
 * caller's object itself, so they are still in it after the call.
 */
using UnityEngine;

using SimpleJSON;

/// <summary>
/// Builds a request form: {"cmd": "&lt;number&gt;", "data": {...}} encrypted with WWWCryptography
/// into the one form field, as TestProtocol.TestSendData sends it. The fields every request of that cmd carries are added to the
/// caller's data: the login key, or for the start-up requests the device's fields.
/// </summary>
public static class MakeProtocol
{
	public static WWWForm MakeData(HttpProtocol protocol)
	{
		// An empty object still gets the base fields, so a request with no fields of its own can
		// use this overload.
		return MakeData(protocol, new JSONClass());
	}

	public static WWWForm MakeData(HttpProtocol protocol, JSONClass data)
	{
		// The base fields must go in before data is nested under root, so they end up inside the
		// encrypted text.
		AddBaseData(protocol, data);

		JSONClass root = new JSONClass();
		// The cmd is the enum's number written as a string: an enum value of 5 is sent as "5".
		root.Add("cmd", ((int)protocol).ToString());
		root.Add("data", data);

		string cipherString = WWWCryptography.EncryptString(root.ToString(), SimpleConnecter.GetSetting("passphrase"), SimpleConnecter.GetSetting("salt"));

		WWWForm sendForm = new WWWForm();
		sendForm.AddField("raidhunter", cipherString);
		return sendForm;
	}

	private static void AddBaseData(HttpProtocol protocol, JSONClass data)
	{
		string platform = DeviceUtil.getAppPlatForm().ToString();
		string marketType = DeviceUtil.GetMarkettype().ToString();

		switch (protocol)
		{
		// The maintenance request adds nothing, not even the login key.
		case HttpProtocol.Server_Maintenance_Ip_Enter_Req:
			break;
		// These start-up cases send the player's or device's identifiers instead of the login key.
		case HttpProtocol.AppVerCheck_Req:
			data.Add("appver", DeviceUtil.getAppVersion(GPlatformType.Auto));
			data.Add("devicemodel", DeviceUtil.GetDeviceModel());
			data.Add("osver", DeviceUtil.GetOsVer());
			data.Add("markettype", marketType);
			data.Add("countrycode", DeviceUtil.GetCountryCode());
			data.Add("platform", platform);
			break;
		case HttpProtocol.GameStepInfoGet_Req:
			data.Add("uuid", GPlayer.getPlayerUUID());
			break;
		case HttpProtocol.Login_UUID:
			data.Add("uuid", GPlayer.getPlayerUUID());
			data.Add("loginuuid", GPlayer.getPlayerLoginID());
			data.Add("platform", platform);
			data.Add("termver", DeviceUtil.getAppTermVer());
			data.Add("markettype", marketType);
			data.Add("pushkey", DeviceUtil.GetPushKey());
			break;
		case HttpProtocol.Login_New_User_Regist_Req:
			data.Add("devicemodel", DeviceUtil.GetDeviceModel());
			data.Add("platform", platform);
			data.Add("pushkey", DeviceUtil.GetPushKey());
			data.Add("termver", DeviceUtil.getAppTermVer());
			data.Add("markettype", marketType);
			data.Add("countrycode", DeviceUtil.GetCountryCode());
			data.Add("loginuuid", GPlayer.getPlayerLoginID());
			data.Add("uuid", GPlayer.getPlayerUUID());
			break;
		case HttpProtocol.HunterCoinShop_info_Req:
			data.Add("loginkey", GPlayer.LoginKey);
			data.Add("markettype", marketType);
			data.Add("countrycode", DeviceUtil.GetCountryCode());
			data.Add("platform", platform);
			break;
		case HttpProtocol.Tutorial_Gacha_Req:
			data.Add("loginkey", GPlayer.LoginKey);
			data.Add("pickcount", GPlayer.TutorailGachaCount.ToString());
			break;
		case HttpProtocol.Recover_Account_Req:
			data.Add("loginkey", GPlayer.LoginKey);
			data.Add("platformuserid", GPlayer.getPlayerLoginID());
			break;
		// Any protocol without its own case carries only the login key.
		default:
			data.Add("loginkey", GPlayer.LoginKey);
			break;
		}
	}
}
