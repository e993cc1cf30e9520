// Test helpers of the task and reward screens: a guest start from a changed save, a tap on an object
// that shares its path with others, and the content of a packet the game server received.
using System;
using System.Linq;
using UnityEngine;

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

	/// <summary>Taps go as the click command does (a disabled collider takes no touch); false when it took none.</summary>
	public static bool Tap(GameObject go)
	{
		Collider collider = go.GetComponent<Collider>();
		if (collider != null && !collider.enabled)
			return false;
		UICamera.Notify(go, "OnClick", null);
		Play.Do("frames " + Start.FramesAfterInput);
		return true;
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
