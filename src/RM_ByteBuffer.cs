using System;
using System.Text;

/// <summary>
/// 二进制缓冲区，让数据操作更简单
/// </summary>
public class RM_ByteBufferException : Exception
{
	public RM_ByteBufferException(string message) : base(message)
	{
	}


}
/// <summary>
/// Growable buffer with separate read and write cursors. Both only move forward until clear resets
/// them.
/// </summary>
public class RM_ByteBuffer : MarshalByRefObject
{
	byte[] _data;
	uint readPos;
	uint writePos;
	public RM_ByteBuffer(int size = 256)
	{
		_data = new byte[size];
	}
	/// <summary>
	/// Returns a copy of the bytes between rpos and wpos. Changing the copy leaves the buffer
	/// untouched.
	/// </summary>
	public byte[] data
	{
		get { 
			var size = (int)(writePos - readPos);
			byte[] data = new byte[size];
			Array.Copy(_data, (int)readPos, data, 0, size);
			return data; 
		}
	}
	public uint wpos
	{
		get {  return writePos ; }
	}
	public uint rpos
	{
		get { return readPos; }
	}
	public void clear()
	{
		// Resets both cursors. The array is neither zeroed nor shrunk.
		readPos = writePos = 0;
	}
	public void writeBytes(byte[] val, uint start = 0, uint length = uint.MaxValue)
	{ 
		// uint.MaxValue means the rest of val after start.
		if (length == uint.MaxValue)
			length = (uint)val.Length - start;
		// Grows to twice the old size plus length: 256 bytes plus a 300-byte write gives 1112.
		if ((int)writePos > _data.Length - length)
			System.Array.Resize(ref _data, (_data.Length + (int)length) * 2);

		System.Array.Copy(val, (int)start, _data, (int)writePos, (int)length);
		writePos += length;
	}
	public void readBytes(byte[] val, uint start = 0, uint length = uint.MaxValue)
	{
		// The default length is val.Length, independent of start.
		if (length == uint.MaxValue)
			length = (uint)val.Length;
		// Checks against the array size, not against wpos.
		if ((int)readPos + length > _data.Length)
			throw new RM_ByteBufferException("RM_ByteBuffer.readBytes: invalid data");

		System.Array.Copy(_data, (int)readPos, val, (int)start, (int)length);
		readPos += length;
	}
	public void writeString(string val)
	{
		// The prefix holds the UTF-8 byte count, not the character count, and must fit in 65535.
		byte[] strBytes = System.Text.Encoding.UTF8.GetBytes(val);
		writeUInt16((ushort)strBytes.Length);
		writeBytes(strBytes);
	}
	public string readString()
	{
		int len = readUInt16();
		// Decodes straight from the internal array at readPos.
		string str = System.Text.UTF8Encoding.UTF8.GetString(_data, (int)readPos, len);
		readPos += (uint)len;
		return str;
	}
	public void writeUInt8(byte val)
	{
		// put grows the array if needed. The cursor advances only after the write.
		put(writePos, val);
		writePos += 1;
	}
	public byte readUInt8()
	{
		byte val = getUInt8(readPos);
		readPos += 1;
		return val;
	}
	public void writeUInt16(ushort val)
	{
		put(writePos, val);
		writePos += 2;
	}
	public ushort readUInt16()
	{
		ushort val = getUInt16(readPos);
		readPos += 2;
		return val;
	}

	public void writeUInt32(uint val)
	{
		put(writePos, val);
		writePos += 4;
	}
	public uint readUInt32()
	{
		uint val = getUInt32(readPos);
		readPos += 4;
		return val;
	}
	public void writeUInt64(ulong val)
	{
		put(writePos, val);
		writePos += 8;
	}
	public ulong readUInt64()
	{
		ulong val = getUInt64(readPos);
		readPos += 8;
		return val;
	}
	public void writeFloat(float val)
	{
		put(writePos, val);
		writePos += 4;
	}
	public float readFloat()
	{
		if ((int)readPos + 4 > _data.Length)
			throw new RM_ByteBufferException("RM_ByteBuffer.readFloat: invalid data");
		float val = ByteUtil.getFloat(_data, readPos);
		readPos += 4;
		return val;
	}

	/// <summary>
	/// The bound is the array length, not wpos.
	/// </summary>
	public byte getUInt8(uint index)
	{
		if ((int)index + 1 > _data.Length)
			throw new RM_ByteBufferException("RM_ByteBuffer.getUInt8: invalid data");
		return ByteUtil.getUInt8(_data, index);
	}
	public ushort getUInt16(uint index)
	{
		if ((int)index + 2 > _data.Length)
			throw new RM_ByteBufferException("RM_ByteBuffer.getUInt16: invalid data");
		return ByteUtil.getUInt16(_data, index);
	}
	public uint getUInt32(uint index)
	{
		if ((int)index + 4 > _data.Length)
			throw new RM_ByteBufferException("RM_ByteBuffer.getUInt32: invalid data");
		return ByteUtil.getUInt32(_data, index);
	}
	public ulong getUInt64(uint index)
	{
		if ((int)index + 8 > _data.Length)
			throw new RM_ByteBufferException("RM_ByteBuffer.getUInt64: invalid data");
		return ByteUtil.getUInt64(_data, index);
	}


	/// <summary>
	/// Resizes at most once: with length 256 and index 255, a ushort grows the array to 516.
	/// </summary>
	public void put(uint index, byte val)
	{
		if ((int)index > _data.Length - 1)
			System.Array.Resize(ref _data, (_data.Length + 1) * 2);
		ByteUtil.set(_data, index, val);
	}
	public void put(uint index, ushort val)
	{
		if ((int)index > _data.Length - 2)
			System.Array.Resize(ref _data, (_data.Length + 2) * 2);
		ByteUtil.set(_data, index, val);
	}
	public void put(uint index, uint val)
	{
		if ((int)index > _data.Length - 4)
			System.Array.Resize(ref _data, (_data.Length + 4) * 2);
		ByteUtil.set(_data, index, val);
	}
	public void put(uint index, ulong val)
	{
		if ((int)index > _data.Length - 8)
			System.Array.Resize(ref _data, (_data.Length + 8) * 2);
		ByteUtil.set(_data, index, val);
	}
	public void put(uint index, float val)
	{
		if ((int)index > _data.Length - 4)
			System.Array.Resize(ref _data, (_data.Length + 4) * 2);
		ByteUtil.set(_data, index, val);
	}

}
