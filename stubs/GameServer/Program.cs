// Stand-in for the game server's process: serves a replies folder until it is stopped.
using System;
using System.Threading;

/// <summary>
/// Usage: GameServer [repliesFolder] [settingsPath]; by default the Replies folder and the
/// ServerSetting.txt beside the program.
/// </summary>
internal static class Program
{
	public static void Main(string[] args)
	{
		string folder = args.Length > 0 ? args[0] : GameServerStandIn.DefaultRepliesFolder;
		string settingsPath = args.Length > 1 ? args[1] : GameServerStandIn.DefaultSettingsPath;
		string address = GameServerStandIn.Start(folder, settingsPath);
		Console.WriteLine("Game server stand-in on " + address + " serving " + folder);
		Thread.Sleep(Timeout.Infinite);
	}
}
