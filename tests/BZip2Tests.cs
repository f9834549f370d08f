/*
 * Checks the BZip2 helpers: round trips at two block levels, reading output of the bzip2 tool, the
 * stream-owner flag and null streams. Two helpers run Compress and Decompress between memory
 * streams.
 */
using System;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.BZip2;
using Xunit;

public class BZip2Tests
{
	static readonly byte[] Text = Encoding.ASCII.GetBytes("hello bzip2, hello bzip2, hello bzip2\n");

	static byte[] Compressed(int level)
	{
		var output = new MemoryStream();
		BZip2.Compress(new MemoryStream(Text), output, true, level);
		// ToArray still works after the owner flag has closed the memory stream.
		return output.ToArray();
	}

	static byte[] Decompressed(byte[] data)
	{
		var output = new MemoryStream();
		BZip2.Decompress(new MemoryStream(data), output, true);
		return output.ToArray();
	}

	[Theory]
	[InlineData(1)]
	[InlineData(9)]
	public void CompressThenDecompressGivesTheInputBack(int level)
	{
		byte[] data = Compressed(level);
		// The first four bytes are BZh followed by the level digit, for example BZh1 for level 1.
		Assert.Equal("BZh" + level, Encoding.ASCII.GetString(data, 0, 4));
		Assert.Equal(Text, Decompressed(data));
	}

	[Fact]
	public void DecompressReadsWhatTheBzip2ToolMade()
	{
		// printf 'hello bzip2\n' | bzip2 -9 | base64
		byte[] data = Convert.FromBase64String("QlpoOTFBWSZTWatrofEAAALZgAAQQAAQABJkwBAgADEA000EAB6j705RogeLuSKcKEhVtdD4gA==");
		Assert.Equal("hello bzip2\n", Encoding.ASCII.GetString(Decompressed(data)));
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void IsStreamOwnerClosesBothStreamsOrNeither(bool owner)
	{
		var input = new MemoryStream(Text);
		var output = new MemoryStream();
		BZip2.Compress(input, output, owner, 9);
		// A disposed MemoryStream reports CanRead false, so true closes both streams and false
		// leaves both open.
		Assert.Equal(!owner, input.CanRead);
		Assert.Equal(!owner, output.CanRead);

		input = new MemoryStream(Compressed(9));
		output = new MemoryStream();
		BZip2.Decompress(input, output, owner);
		Assert.Equal(!owner, input.CanRead);
		Assert.Equal(!owner, output.CanRead);
	}

	[Fact]
	public void NullStreamThrows()
	{
		// Assert.Throws matches the exact type, so a derived exception type fails this test.
		Assert.Throws<Exception>(() => BZip2.Compress(null, new MemoryStream(), true, 9));
		Assert.Throws<Exception>(() => BZip2.Decompress(new MemoryStream(), null, true));
	}
}
