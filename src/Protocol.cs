/*
 * Declares a packed, sequentially laid-out header of integer fields, so marshalling maps it to
 * bytes without padding.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Pack=1)]
public class Protocol
{
	public int packetTag;
	public int packetSize;
	public ushort protocolVersion;
	public short opcode;
	public short clientType;
	public uint guid;
	public uint token;
	public int protocolState;

	public byte isContentCompressed;
	public int contentUncompressSize;
	public int timeStamp;
}
