// Test helpers of the task and reward screens: a guest start from a changed save, and the content of
// a packet the game server received.
using System;
using System.Linq;

static class TaskPlay
{
	/// <summary>A fresh start whose new save is first changed by edit, then the guest button: offline play on the main menu.</summary>
	public static void GuestOnMainMenu(Action<RM_DataManager.UserData> edit)
	{
		Play.Boot();
		RM_DataManager.CheckData();
		edit(RM_DataManager.userData);
		RM_DataManager.Serialize(RM_DataManager.userData);
		Play.Do("click IosLoginBtn/SwitchUserBtn", "frames 5");
	}

	/// <summary>The content of the only packet of this opcode that the server received, ready to read.</summary>
	public static RM_ByteBuffer Sent(GameServer server, short opcode)
	{
		var content = new RM_ByteBuffer();
		lock (server.packets)
			content.writeBytes(server.packets.Single(p => p.opcode == opcode).content);
		return content;
	}

	public static short[] Opcodes(GameServer server)
	{
		lock (server.packets)
			return server.packets.Select(p => p.opcode).ToArray();
	}
}
