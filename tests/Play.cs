// Test helper: drives the program as the start does, in this process (Boot, typed commands), or as a
// separate process reading typed commands.
using System;

using System.IO;
using UnityEngine;

static class Play
{
	public static string DataDir;

	/// <summary>A fresh start with an empty data folder: the program reaches the login screen.</summary>
	public static void Boot()
	{
		DataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
		Debug.verbose = false;
		// the last test's objects go first, so what they log is not counted here
		PlayerLoop.Reset();
		Debug.exceptions.Clear();
		RM_Common.NetworkManager.OFFLINMODE = false;
		Start.Boot();
	}

	/// <summary>A fresh start, then the guest button: offline play on the main menu.</summary>
	public static void GuestOnMainMenu()
	{
		Boot();
		Do("click IosLoginBtn/SwitchUserBtn");
		Do("frames 5");
	}

	/// <summary>A fresh start whose new save is first changed by edit, then the guest button: offline play on the main menu.</summary>
	public static void GuestWithSave(Action<RM_DataManager.UserData> edit)
	{
		Boot();
		RM_DataManager.CheckData();
		edit(RM_DataManager.userData);
		RM_DataManager.Serialize(RM_DataManager.userData);
		Do("click IosLoginBtn/SwitchUserBtn", "frames 5");
	}

	/// <summary>Runs typed commands; returns what they printed.</summary>
	public static string Do(params string[] commands)
	{
		var output = new StringWriter();
		foreach (string command in commands)
			Start.Execute(command, output);
		return output.ToString();
	}

	/// <summary>
	/// Runs frames until the stand-in game server has answered every packet sent so far (at most a few
	/// seconds), then a few more so the reply is handled. Requests go online from here on.
	/// </summary>
	public static void UntilReceived(GameServer server, int packets = 1)
	{
		for (int i = 0; i < 500 && server.packets.Count < packets; i++)
			Do("frames 1");
		Do("frames 10");
	}

	/// <summary>Sends the requests made from here on to the stand-in game server.</summary>
	public static GameServer Online()
	{
		var server = new GameServer();
		RM_Common.NetworkManager.OFFLINMODE = false;
		RM_Common.NetworkManager.serverURL = server.Url;
		return server;
	}

	public static string Show()
	{
		return Do("show");
	}

	public static GameObject Find(string path)
	{
		return Start.Find(path);
	}

	/// <summary>The start as its own process, fed the commands; returns what it printed.</summary>
	public static string Process(string dataDir, params string[] commands)
	{
		var info = new System.Diagnostics.ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Host.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		info.Environment["GAME_DATA_DIR"] = dataDir;
		using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(info))
		{
			foreach (string command in commands)
				process.StandardInput.WriteLine(command);
			process.StandardInput.Close();
			var error = process.StandardError.ReadToEndAsync();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			return output + error.Result;
		}
	}
}
