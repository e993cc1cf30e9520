using System;
using System.Text;

/// <summary>
/// BitConverter writes and reads in the machine's own byte order, so both ends of a message must
/// share it.
/// </summary>
public static class ByteUtil
{
	public static void set(byte[] _data, uint index, byte val)
	{
		_data[index] = val;
	}
	public static void set(byte[] _data, uint index, ushort val)
	{
		var bytes = BitConverter.GetBytes(val);
		// Nothing is checked here. index plus the value's size must fit in _data, or Array.Copy
		// throws.
		Array.Copy(bytes, 0, _data, index, bytes.Length);
	}
	public static void set(byte[] _data, uint index, uint val)
	{
		var bytes = BitConverter.GetBytes(val);
		Array.Copy(bytes, 0, _data, index, bytes.Length);
	}
	public static void set(byte[] _data, uint index, ulong val)
	{
		var bytes = BitConverter.GetBytes(val);
		Array.Copy(bytes, 0, _data, index, bytes.Length);
	}
	public static void set(byte[] _data, uint index, float val)
	{
		var bytes = BitConverter.GetBytes(val);
		Array.Copy(bytes, 0, _data, index, bytes.Length);
	}
	public static float getFloat(byte[] _data, uint index)
	{
		// Reads 4 bytes at index. BitConverter throws if fewer remain.
		return System.BitConverter.ToSingle(_data, (int)index);
	}
	public static byte getUInt8(byte[] _data, uint index)
	{
		return _data[index];
	}
	public static ushort getUInt16(byte[] _data, uint index)
	{
		return System.BitConverter.ToUInt16(_data,(int)index );
	}
	public static uint getUInt32(byte[] _data, uint index)
	{
		return System.BitConverter.ToUInt32(_data, (int)index);
	}
	public static ulong getUInt64(byte[] _data, uint index)
	{
		return System.BitConverter.ToUInt64(_data, (int)index);
	}
}
