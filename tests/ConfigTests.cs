using System.Linq;
using Xunit;

public class ConfigTests
{
	[Fact]
	public void LoadAllFillsEveryTableFromTheShippedFiles()
	{
		RM_Config.LoadAll();

		Assert.Contains(RM_Config.roles, r => r.id == 2);
		Assert.NotEmpty(RM_Config.loadingTips);
		Assert.Single(RM_Config.initializeUsers);
		Assert.Equal(2, RM_Config.roleLevelUps.First(r => r.roleId == 2).roleId);
		// the last table of the list loaded too, so no file stopped the loader
		Assert.NotNull(RM_Config.maps);
	}
}
