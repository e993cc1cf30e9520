// Test helpers of the task and reward screens: the content of a packet the game server received.
using System.Linq;

static class TaskPlay
{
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
