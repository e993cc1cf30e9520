/*
 * Checks the game from its start. Play.Boot starts it in this process at the loading scene, while
 * Play.Process runs a whole separate start against a given data directory and returns everything
 * its commands print. NewDataDir gives each such run a new directory under the temp path, named by
 * a GUID, so one test's save does not reach another.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The start, as a player drives it.</summary>
public class StartTests
{
	static string NewDataDir()
	{
		return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
	}

	[Fact]
	public void StartReachesTheLoginScreen()
	{
		Play.Boot();

		Assert.Equal("LoadingScene", UnityEngine.Application.loadedLevelName);
		Assert.NotNull(LoadingController.instance);
		Assert.Contains(RM_Config.roles, r => r.id == 2);
		Assert.Empty(UnityEngine.Debug.exceptions);
	}

	[Fact]
	public void GuestPlaysOfflineToTheMainMenuAndASecondStartReadsTheSameSave()
	{
		string dir = NewDataDir();
		// The switch-user tap plays as a guest offline; the first run writes DataFile.dat in dir
		// with a new profile's values.
		string first = Play.Process(dir, "click IosLoginBtn/SwitchUserBtn", "frames 5", "show");
		Assert.Contains("[MainScene]", first);
		Assert.Contains("coinsNum: 0", first);
		Assert.Contains("energyNum: 30", first);
		Assert.Contains("levelNum: 1", first);
		Assert.True(File.Exists(Path.Combine(dir, "DataFile.dat")));

		// the save is changed between the two starts
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		RM_Config.LoadAll();
		RM_DataManager.CheckData();
		RM_DataManager.userData.Coin = 1234;
		RM_DataManager.userData.Energy = 7;
		RM_DataManager.Serialize(RM_DataManager.userData);

		// The second run reads the edited file, so its menu shows 1234 coins and 7 energy.
		string second = Play.Process(dir, "click IosLoginBtn/SwitchUserBtn", "frames 5", "show");
		Assert.Contains("coinsNum: 1234", second);
		Assert.Contains("energyNum: 7", second);
	}

	[Fact]
	public void ShowListsTheButtonsAndBadInputGetsTheUsage()
	{
		Play.Boot();

		Assert.Contains("tap UI Root/LoadingController/IosLoginBtn/SwitchUserBtn", Play.Show());
		// An unknown key name or a frame count that is not a number makes Do answer with the usage
		// text.
		Assert.StartsWith("commands: ", Play.Do("key Foo"));
		Assert.StartsWith("commands: ", Play.Do("frames x"));
	}

	[Fact]
	public void OnlineLoginWithNoServerListShowsTheCannotConnectMessage()
	{
		Play.Boot();
		// With no server list, the online login is expected to end in the cannot-connect message
		// within 30 frames.
		Play.Do("click IosLoginBtn", "frames 30");

		Assert.Contains(RM_StringEnum.text(StringEnum.CannotConnectToServer), Play.Show());
	}

	[Fact]
	public void EscapeOnTheLoginScreenAsksAndConfirmingQuits()
	{
		// Escape opens a confirmation box with the EndGame text, and okButton confirms it.
		string output = Play.Process(NewDataDir(), "key Escape", "show", "click ConfirmAndCancelMessageBox(Clone)/okButton", "show");

		Assert.Contains(RM_StringEnum.text(StringEnum.EndGame), output);
		// the program ended at the confirmation: the last show never ran
		Assert.Equal(1, output.Split("[LoadingScene]").Length - 1);
	}
}
