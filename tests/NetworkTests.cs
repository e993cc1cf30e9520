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
		using (GameServer server = Play.Online())
		{
			LoadingController.instance.startGame(string.Empty);
			Play.UntilReceived(server);

			Assert.Equal(2, server.packets.Single().opcode);
			Assert.Contains("服务器拒绝了请求", Play.Show());
			// the refusal puts the login button back
			Assert.True(Play.Find("IosLoginBtn").activeSelf);
		}
	}

	[Fact]
	public void AWaitWithoutAnAnswerOffersToReconnectAndRelinkGoesBackToTheLogin()
	{
		Play.GuestOnMainMenu();
		Play.Do("click UI Root/_MainScene_RightMenu(Clone)/RunningButton");
		// the game server is gone: the endless start waits for an answer
		Play.Online().Dispose();
		Play.Do("click UI Root/PrepareFight(Clone)/RunningButton", "frames 1000");

		Play.Do("click UI Root/DialogLink(Clone)/Relink", "frames 5");
		Assert.Equal("LoadingScene", UnityEngine.Application.loadedLevelName);
		Assert.Empty(UnityEngine.Debug.exceptions);
	}

	[Fact]
	public void OfflineARequestOnlyTheServerGrantsIsRefused()
	{
		Play.GuestOnMainMenu();
		int gotState = -1;

		// opcode 3 binds the guest account: only the game server can
		RM_Common.NetworkManager.SendPacket(3, new byte[0], (state, content) => gotState = state);

		Assert.Equal(1000, gotState);
	}
}
