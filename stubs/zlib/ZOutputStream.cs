// Stand-in for the zlib namespace that Package uses (zlib.ZOutputStream and zlib.zlibConst),
// which no served package provides. Only the members Package calls are here; the compression
// itself is done by System.IO.Compression.ZLibStream.
using System;
using System.IO;
using System.IO.Compression;

namespace zlib
{
	public static class zlibConst
	{
		public const int Z_DEFAULT_COMPRESSION = -1;
	}

	/// <summary>
	/// Deflates what is written into pOut when made with a level, inflates it when made without
	/// one. Disposing finishes the stream, so all output is in pOut afterwards; pOut stays open.
	/// </summary>
	public sealed class ZOutputStream : IDisposable
	{
		Stream mOut = null;
		Stream mDeflater = null;
		MemoryStream mCompressed = null;

		public ZOutputStream(Stream pOut, int pLevel)
		{
			var level = pLevel == 0 ? CompressionLevel.NoCompression
				: pLevel >= 1 && pLevel <= 5 ? CompressionLevel.Fastest
				: pLevel == 9 ? CompressionLevel.SmallestSize
				: CompressionLevel.Optimal;
			this.mDeflater = new ZLibStream(pOut, level, true);
		}

		public ZOutputStream(Stream pOut)
		{
			this.mOut = pOut;
			this.mCompressed = new MemoryStream();
		}

		public void Write(byte[] pBuf, int pIndex, int pLength)
		{
			if (this.mDeflater != null)
				this.mDeflater.Write(pBuf, pIndex, pLength);
			else
				this.mCompressed.Write(pBuf, pIndex, pLength);
		}

		public void Dispose()
		{
			if (this.mDeflater != null)
			{
				this.mDeflater.Dispose();
				this.mDeflater = null;
			}
			else if (this.mCompressed != null)
			{
				this.mCompressed.Position = 0;
				using (var inflater = new ZLibStream(this.mCompressed, CompressionMode.Decompress))
					inflater.CopyTo(this.mOut);
				this.mCompressed = null;
			}
		}
	}
}
