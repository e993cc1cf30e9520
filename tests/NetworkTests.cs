using System.Linq;
using Xunit;

/// <summary>Requests through RM_Common.NetworkManager: the offline answers and the game server.</summary>
public class NetworkTests
{
	[Fact]
	public void OfflineARequestReachesTheHandlerOfItsOpcode()
	{
		Play.GuestOnMainMenu();
		int gotState = -1;
		byte[] gotContent = null;

		// opcode 41: the daily task progress (step, task, progress)
		RM_Common.NetworkManager.SendPacket(41, new byte[0], (state, content) => { gotState = state; gotContent = content; });

		Assert.Equal(0, gotState);
		var reply = new RM_ByteBuffer();
		reply.writeBytes(gotContent);
		Assert.Equal(RM_DataManager.userData.DailyTaskStep, reply.readUInt8());
		Assert.Equal(RM_DataManager.userData.DailyTaskId, reply.readUInt8());
	}

	[Fact]
	public void OnlineTheLoginReachesTheGameServerAndIsRefused()
	{
		Play.Boot();
		using (var server = new GameServer())
		{
			RM_Common.NetworkManager.serverURL = server.Url;
			LoadingController.instance.startGame(string.Empty);
			for (int i = 0; i < 300 && server.opcodes.Count == 0 || i < 3; i++)
				Play.Do("frames 1");
			Play.Do("frames 10");

			Assert.Equal(new short[] { 2 }, server.opcodes.ToArray());
			Assert.Contains("(" + GameServer.RefusedState + ")", Play.Show());
			// the refusal puts the login button back
			Assert.True(Play.Find("IosLoginBtn").activeSelf);
		}
	}

	[Fact]
	public void CheckStateShowsTheStatusCodeText()
	{
		Play.Boot();
		RM_Config.statusCodes = new[] { new RM_Config.StatusCode { status = 1000, text = "offline" } };

		Assert.True(RM_NetworkManager.CheckState(0, new byte[0]));
		Assert.False(RM_NetworkManager.CheckState(1000, new byte[0]));
		Assert.Contains("tips: offline", Play.Show());
	}
}
