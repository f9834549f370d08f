/*
 * Wraps SharpZipLib's BZip2 streams to decompress or compress one whole stream into another,
 * copying through a 4096-byte buffer. isStreamOwner lets the wrapper close the stream it wraps
 * when disposed, and the finally block closes the other stream. With true, both streams end closed
 * even if the copy throws.
 */
using System;
using System.Windows.Forms;
using System.IO;
using ICSharpCode.SharpZipLib;
using ICSharpCode.SharpZipLib.BZip2;

namespace ICSharpCode.SharpZipLib.BZip2
{
	/// <summary>
	/// This class is used for decompressing input streams and compressing output streams.
	/// </summary>
	public static class BZip2
	{
		#region Decompress

		public static void Decompress(Stream inStream, Stream outStream, bool isStreamOwner)
		{
			if (inStream == null || outStream == null) {
				// Both streams are checked before a wrapper is built, so a null never reaches the
				// library.
				throw new System.Exception("Null Stream");
			}
			
			try {
				using (BZip2InputStream bzipInput = new BZip2InputStream(inStream)) {
					bzipInput.IsStreamOwner = isStreamOwner;
					Core.StreamUtils.Copy(bzipInput, outStream, new byte[4096]);
				}
			} finally {
				if (isStreamOwner) {
					outStream.Close();
				}
			}
		}

		#endregion

		#region Compress

		public static void Compress(Stream inStream, Stream outStream, bool isStreamOwner, int level)
		{
			if (inStream == null || outStream == null) {
				throw new System.Exception("Null Stream");
			}

			try {
				using (BZip2OutputStream bzipOutput = new BZip2OutputStream(outStream, level)) {
					bzipOutput.IsStreamOwner = isStreamOwner;
					Core.StreamUtils.Copy(inStream, bzipOutput, new byte[4096]);
				}
			} finally {
				if (isStreamOwner) {
					inStream.Close();
				}
			}
		}

		#endregion
	}
}
