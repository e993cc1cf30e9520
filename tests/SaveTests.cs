/*
 * Tests the local save and the offline login. Each test boots fresh and has
 * RM_DataManager.CheckData make or read the save file, then checks the profile's fields. The login
 * test writes its values to the save first, so the switch-user tap can fill the user's properties
 * from them.
 */
using System.IO;
using Xunit;

/// <summary>The local save (RM_DataManager) and the login reply that fills the player's properties.</summary>
public class SaveTests
{
	/// <summary>
	/// The file CheckData makes; its absence right after Play.Boot shows the boot starts without a
	/// save.
	/// </summary>
	static string SavePath
	{
		get { return Path.Combine(UnityEngine.Application.persistentDataPath, "DataFile.dat"); }
	}

	[Fact]
	public void ANewProfileIsMadeSavedAndReadBack()
	{
		Play.Boot();
		Assert.False(File.Exists(SavePath));

		RM_DataManager.CheckData();
		Assert.True(File.Exists(SavePath));
		Assert.Equal(2, RM_DataManager.userData.CurrentRoleId);
		Assert.Equal(255, RM_DataManager.userData.TutorialState);
		Assert.Equal(RM_Config.initializeUsers[0].energy, RM_DataManager.userData.Energy);

		RM_DataManager.userData.Coin = 99;
		RM_DataManager.Serialize(RM_DataManager.userData);
		// With userData cleared, CheckData has to read the file again, so the 99 coins show the
		// write reached disk.
		RM_DataManager.userData = null;
		RM_DataManager.CheckData();
		Assert.Equal(99u, RM_DataManager.userData.Coin);
	}

	[Fact]
	public void ADamagedSaveIsReplacedByANewProfile()
	{
		Play.Boot();
		Directory.CreateDirectory(Path.GetDirectoryName(SavePath));
		// Text CheckData cannot read as a save; the test expects a new profile with 0 coins to
		// replace it.
		File.WriteAllText(SavePath, "not a save");

		RM_DataManager.CheckData();

		Assert.Equal(0u, RM_DataManager.userData.Coin);
		Assert.Equal(2, RM_DataManager.userData.CurrentRoleId);
		Assert.NotEqual("not a save", File.ReadAllText(SavePath));
	}

	[Fact]
	public void TheOfflineLoginReplyFillsTheProperties()
	{
		Play.Boot();
		RM_DataManager.CheckData();
		RM_DataManager.userData.Coin = 500;
		RM_DataManager.userData.Diamond = 20;
		RM_DataManager.userData.Energy = 12;
		RM_DataManager.userData.UserLevel = 3;
		// The changes are saved before the login tap that reads the profile.
		RM_DataManager.Serialize(RM_DataManager.userData);

		Play.Do("click IosLoginBtn/SwitchUserBtn", "frames 3");

		RM_UserProperty user = RM_Common.UserProperty;
		Assert.Equal(500u, user.coin);
		Assert.Equal(20u, user.diamond);
		Assert.Equal(12, user.energy);
		Assert.Equal(3, user.level);
		Assert.Equal(2, RM_Common.RoleProperty.id);
	}

	[Fact]
	public void ExpPastTheLevelsRequirementRaisesTheLevelAndTellsTheMenu()
	{
		Play.GuestOnMainMenu();
		RM_UserProperty user = RM_Common.UserProperty;
		int calls = 0;
		user.levelChangeCallback = () => calls++;

		// One more than entry 1's requirement, so a level-1 user passes it and reaches level 2.
		user.exp += RM_Config.userLevelUps[1].reqEXP + 1;

		Assert.Equal(2, user.level);
		Assert.True(calls > 0);
	}
}
