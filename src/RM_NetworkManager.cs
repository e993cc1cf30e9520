/*
 * Sends request packets and hands each reply to a callback. SendPacket records the request so
 * ReSendPacket can repeat it. In offline mode RM_OffLineController answers the request; otherwise
 * post runs as a coroutine on RM_Common's object. post puts a marshalled Protocol header before
 * the content and posts it. On a usable reply it stores any new guid and token, then passes the
 * state and the content after the header to the callback.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// 网络管理：离线时交给RM_OffLineController应答，在线时把Protocol包头和内容发给服务器。
/// </summary>
public class RM_NetworkManager
{
	/// <summary>
	/// state is the reply's protocolState, where 0 means success to CheckState; content is the
	/// reply with its header removed.
	/// </summary>
	public delegate void ReceivePacket(int state, byte[] content);

	public enum Packet : byte
	{
		BuyItem = 31,
		NameplateBattleResult = 65,
	}

	public enum PacketType
	{
		SaleImmediatelyEqip = 34,
		GetEventAchievement = 41,
	}

	public const int GUID_BYTE_LENGTH = 16;
	const int PACKET_TAG = 0x524d;
	const ushort PROTOCOL_VERSION = 1;

	public bool OFFLINMODE = false;
	public uint guid;
	public uint token;
	public SdkType clientType;
	// The game server's address is a setting: GAME_SERVER_URL, else this machine.
	public string serverURL = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8650/";

	private int lastOpcode;
	private byte[] lastData;
	private ReceivePacket lastCallback;

	public void SendPacket(int opcode, byte[] data, ReceivePacket callback)
	{
		// Stored before the offline branch, so ReSendPacket repeats offline requests as well.
		lastOpcode = opcode;
		lastData = data;
		lastCallback = callback;
		if (OFFLINMODE)
		{
			RM_OffLineController.instance.response((short)opcode, data, callback);
			return;
		}
		RM_Common.instance.StartCoroutine(post(opcode, data, callback));
	}

	/// <summary>
	/// 重发最后一个包
	/// </summary>
	public void ReSendPacket()
	{
		SendPacket(lastOpcode, lastData, lastCallback);
	}

	IEnumerator post(int opcode, byte[] data, ReceivePacket callback)
	{
		Protocol header = new Protocol();
		header.packetTag = PACKET_TAG;
		// The total is the marshalled header size plus the content; for example, 10 bytes of
		// content gives the header size plus 10.
		header.packetSize = Marshal.SizeOf(typeof(Protocol)) + data.Length;
		header.protocolVersion = PROTOCOL_VERSION;
		header.opcode = (short)opcode;
		header.clientType = (short)clientType;
		header.guid = guid;
		header.token = token;
		header.contentUncompressSize = data.Length;
		// Seconds since the Unix epoch, cast to int.
		header.timeStamp = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		byte[] packet = new byte[header.packetSize];
		toBytes(header).CopyTo(packet, 0);
		data.CopyTo(packet, Marshal.SizeOf(typeof(Protocol)));

		WWW www = new WWW(serverURL, packet);
		yield return www;
		int headerSize = Marshal.SizeOf(typeof(Protocol));
		// With no reply the waiting cursor stays up, and Waiting offers to reconnect or resend.
		if (www.error != null || www.bytes.Length < headerSize)
		{
			Debug.LogWarning("packet " + opcode + ": " + www.error);
			yield break;
		}
		// The waiting cursor is stopped only for replies at least as long as a header.
		Waiting.instance.StopWaiting(true);
		Protocol reply = fromBytes(www.bytes);
		// A reply guid of 0 leaves the current guid and token in place.
		if (reply.guid != 0)
		{
			guid = reply.guid;
			token = reply.token;
		}
		// The content is everything after the header; a reply exactly one header long gives an
		// empty array.
		byte[] content = new byte[www.bytes.Length - headerSize];
		Array.Copy(www.bytes, headerSize, content, 0, content.Length);
		if (callback != null)
			callback(reply.protocolState, content);
	}

	static byte[] toBytes(Protocol header)
	{
		byte[] bytes = new byte[Marshal.SizeOf(typeof(Protocol))];
		// Pinned so the array cannot move while the structure is copied into it.
		GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
		Marshal.StructureToPtr(header, handle.AddrOfPinnedObject(), false);
		handle.Free();
		return bytes;
	}

	static Protocol fromBytes(byte[] bytes)
	{
		Protocol header = new Protocol();
		GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
		Marshal.PtrToStructure(handle.AddrOfPinnedObject(), header);
		handle.Free();
		return header;
	}

	/// <summary>
	/// 检查返回状态：0为成功，否则显示状态码对应的提示
	/// </summary>
	public static bool CheckState(int state, byte[] content)
	{
		if (state == 0)
			return true;
		string text = "(" + state + ")";
		// When no row matches, the text stays as the bracketed state number.
		foreach (RM_Config.StatusCode statusCode in RM_Config.statusCodes)
		{
			if (statusCode.status == state)
			{
				text = statusCode.text;
				break;
			}
		}
		RM_MessageBoxManager.showTextMessageBox(text);
		return false;
	}
}
