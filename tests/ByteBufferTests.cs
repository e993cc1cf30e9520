/*
 * Checks RM_ByteBuffer in two ways. Values written to one buffer, copied through data into a
 * second buffer, read back in the same order and unchanged, Chinese text included. After one
 * UInt32 has been written and read back, a further UInt8 read throws RM_ByteBufferException.
 */
using Xunit;

public class ByteBufferTests
{
	[Fact]
	public void ValuesReadBackInTheOrderWritten()
	{
		var buffer = new RM_ByteBuffer();
		buffer.writeUInt8(7);
		buffer.writeUInt16(65000);
		buffer.writeUInt32(4000000000);
		buffer.writeUInt64(1UL << 40);
		buffer.writeFloat(2.5f);
		buffer.writeString("名字");

		var read = new RM_ByteBuffer();
		read.writeBytes(buffer.data);
		Assert.Equal(7, read.readUInt8());
		Assert.Equal(65000, read.readUInt16());
		Assert.Equal(4000000000u, read.readUInt32());
		Assert.Equal(1UL << 40, read.readUInt64());
		Assert.Equal(2.5f, read.readFloat());
		Assert.Equal("名字", read.readString());
	}

	[Fact]
	public void ReadingPastTheArrayFails()
	{
		var buffer = new RM_ByteBuffer(4);
		buffer.writeUInt32(1);
		Assert.Equal(1u, buffer.readUInt32());
		Assert.Throws<RM_ByteBufferException>(() => buffer.readUInt8());
	}
}
