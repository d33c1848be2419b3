// Stand-in for the game server: on the address in the game's settings file (ServerSetting.txt) it
// decrypts each request as the game encrypts it, answers with the reply file kept for its cmd
// (<folder>/<cmd>.json, sent back encrypted) and serves any other file of the folder to a GET.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

/// <summary>
/// One request the server got: its cmd and its "data" object.
/// </summary>
public class GameServerRequest
{
	public int Cmd;
	public JsonNode Data;
}

/// <summary>
/// The server, started in-process by a test or by Main. A cmd without a reply file answers status
/// 500. Receipt checks answer their refusal status unless ReceiptsPaid is set.
/// </summary>
public static class GameServerStandIn
{
	public static readonly List<GameServerRequest> Requests = new List<GameServerRequest>();
	public static bool ReceiptsPaid = false;

	// CoinShopItem_verify_Receipt, InvenItem_verify_Receipt: 400 buy failed; fiveRocks_DirectItemBuy_Req: 402 buy failed.
	static readonly Dictionary<int, int> ReceiptRefusal = new Dictionary<int, int> { { 2304, 400 }, { 2306, 400 }, { 29912, 402 } };

	static HttpListener listener;
	static string folder;
	static byte[] key;
	static byte[] iv;

	public static string DefaultSettingsPath { get { return Path.Combine(AppContext.BaseDirectory, "ServerSetting.txt"); } }
	public static string DefaultRepliesFolder { get { return Path.Combine(AppContext.BaseDirectory, "Replies"); } }

	/// <summary>The settings file's key=value lines.</summary>
	public static Dictionary<string, string> ReadSetting(string settingsPath)
	{
		Dictionary<string, string> setting = new Dictionary<string, string>();
		foreach (string line in File.ReadAllLines(settingsPath))
		{
			int idx = line.IndexOf('=');
			if (idx > 0)
				setting[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).Trim();
		}
		return setting;
	}

	/// <summary>
	/// Serves repliesFolder from now on. A server already listening keeps its listener (a port
	/// closed and opened again at once may still be taken) and only changes its folder.
	/// </summary>
	public static string Start(string repliesFolder, string settingsPath = null)
	{
		Dictionary<string, string> setting = ReadSetting(settingsPath ?? DefaultSettingsPath);
		key = Encoding.ASCII.GetBytes(setting["passphrase"]);
		iv = Encoding.ASCII.GetBytes(setting["salt"]);
		folder = repliesFolder;
		lock (Requests) Requests.Clear();

		if (listener == null)
		{
			listener = new HttpListener();
			listener.Prefixes.Add(setting["server"]);
			listener.Start();
			HttpListener l = listener;
			new Thread(() => Serve(l)) { IsBackground = true }.Start();
		}
		return setting["server"];
	}

	static void Serve(HttpListener l)
	{
		while (true)
		{
			HttpListenerContext ctx;
			try { ctx = l.GetContext(); }
			catch (Exception) { return; }

			int code = 200;
			byte[] body;
			try
			{
				if (ctx.Request.HttpMethod == "GET")
				{
					string file = Path.Combine(folder, Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath.TrimStart('/')));
					body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
					code = File.Exists(file) ? 200 : 404;
				}
				else
				{
					string form = new StreamReader(ctx.Request.InputStream).ReadToEnd();
					body = Encoding.UTF8.GetBytes(Encrypt(Reply(Decrypt(OneFormField(form)))));
				}
			}
			catch (Exception e)
			{
				code = 500;
				body = Encoding.UTF8.GetBytes(e.Message);
			}
			ctx.Response.StatusCode = code;
			ctx.Response.OutputStream.Write(body, 0, body.Length);
			ctx.Response.Close();
		}
	}

	/// <summary>The value of the request's one form field (url-encoded).</summary>
	static string OneFormField(string form)
	{
		return WebUtility.UrlDecode(form.Split('&')[0].Split('=', 2)[1]);
	}

	static string Reply(string requestJson)
	{
		JsonNode root = JsonNode.Parse(requestJson);
		int cmd = int.Parse((string)root["cmd"]);
		lock (Requests) Requests.Add(new GameServerRequest { Cmd = cmd, Data = root["data"] });

		if (ReceiptRefusal.ContainsKey(cmd) && !ReceiptsPaid)
			return "{\"status\":" + ReceiptRefusal[cmd] + "}";
		string file = Path.Combine(folder, cmd + ".json");
		return File.Exists(file) ? File.ReadAllText(file) : "{\"status\":500}";
	}

	// The game's cipher: Rijndael (AES) 256-bit key, CBC, zero padding, Base64 text.
	static string Encrypt(string plainText)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Padding = PaddingMode.Zeros;
			byte[] plain = Encoding.UTF8.GetBytes(plainText);
			return Convert.ToBase64String(aes.CreateEncryptor(key, iv).TransformFinalBlock(plain, 0, plain.Length));
		}
	}

	static string Decrypt(string cipherText)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Padding = PaddingMode.Zeros;
			byte[] cipher = Convert.FromBase64String(cipherText);
			return Encoding.UTF8.GetString(aes.CreateDecryptor(key, iv).TransformFinalBlock(cipher, 0, cipher.Length)).TrimEnd('\0');
		}
	}
}
