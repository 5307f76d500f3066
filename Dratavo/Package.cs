/*
 * Keeps a growable byte buffer that is filled by appending at its length and read in order from a
 * separate cursor, with primitives in BitConverter's host byte order and strings as a 16-bit byte
 * count plus text in the given encoding. Writes go through Prepare, which doubles capacity up to
 * 32 MiB. Reads check Available first and return false, leaving the cursor in place, when data is
 * short. Compress and Decompress turn the unread bytes into a size-prefixed zlib stream and back.
 */
using System;
using System.IO;
using System.Text;

namespace Dratavo
{ 
	public sealed class Package : IReadable, IWriteable
	{
		#region CONST
		const int INIT = 1024;
		/// <summary>
		/// Capacity ceiling for Prepare and size ceiling for Decompress.
		/// </summary>
		const int OVERFLOW = 32 * 1024 * 1024;
		const int SIZEOF_16BIT = 2;
		const int SIZEOF_32BIT = 4;
		const int SIZEOF_64BIT = 8;
		#endregion

		#region PRIVATE_STATE
		Encoding mEncoding = null;
		/// <summary>
		/// Capacity, not data size; may be the caller's own array.
		/// </summary>
		byte[] mBuffer = null;
		/// <summary>
		/// Valid bytes; writes append here.
		/// </summary>
		int mLength = 0;
		/// <summary>
		/// Next unread byte; the Write methods leave it alone.
		/// </summary>
		int mCursor = 0;
		#endregion

		#region PUBLIC_CONSTRUCTORS
		public Package(Encoding pEncoding)
		{
			this.mEncoding = pEncoding;
			this.mBuffer = new byte[INIT];
		}

		/// <summary>
		/// Counts only what one Read call returns, starting from the stream's current position.
		/// </summary>
		public Package(Encoding pEncoding, Stream pStream)
		{
			this.mEncoding = pEncoding;
			this.mBuffer = new byte[pStream.Length];
			this.mLength = pStream.Read(this.mBuffer, 0, this.mBuffer.Length);
		}

		/// <summary>
		/// Adopts pData without copying; the first growing write makes Array.Resize allocate a new
		/// array.
		/// </summary>
		public Package(Encoding pEncoding, byte[] pData)
		{
			this.mEncoding = pEncoding;
			this.mBuffer = pData;
			this.mLength = pData.Length;
		}
		#endregion

		#region PUBLIC_PROPERTIES
		public byte[] InnerBuffer
		{
			get { return this.mBuffer; }
		}

		public int Length
		{
			get { return mLength; }
		}

		public int Available
		{
			get { return mLength - mCursor; }
		}
		#endregion

		#region PUBLIC_READ_METHODS
		/// <summary>
		/// Fails without copying when fewer than pLength unread bytes remain.
		/// </summary>
		public bool Read(byte[] pBuf, int pIndex, int pLength)
		{
			if (Available < pLength)
				return false;

			Buffer.BlockCopy(this.mBuffer, this.mCursor, pBuf, pIndex, pLength);
			this.mCursor += pLength;

			return true;
		}

		public bool Read(ref bool pValue)
		{
			if (Available < 1)
				return false;

			// Any nonzero byte reads as true.
			pValue = (this.mBuffer[this.mCursor++] == 0) ? false : true;
			return true;
		}

		public bool Read(ref byte pValue)
		{
			if (Available < 1)
				return false;

			pValue = this.mBuffer[this.mCursor++];
			return true;
		}

		public bool Read(ref sbyte pValue)
		{
			if (Available < 1)
				return false;

			pValue = (sbyte)this.mBuffer[this.mCursor++];
			return true;
		}

		public bool Read(ref short pValue)
		{
			if (Available < SIZEOF_16BIT)
				return false;

			// Host byte order, matching the Write overloads.
			pValue = BitConverter.ToInt16(mBuffer, mCursor);
			mCursor += SIZEOF_16BIT;

			return true;
		}

		public bool Read(ref ushort pValue)
		{
			if (Available < SIZEOF_16BIT)
				return false;

			pValue = BitConverter.ToUInt16(mBuffer, mCursor);
			mCursor += SIZEOF_16BIT;

			return true;
		}

		public bool Read(ref int pValue)
		{
			if (Available < SIZEOF_32BIT)
				return false;

			pValue = BitConverter.ToInt32(mBuffer, mCursor);
			mCursor += SIZEOF_32BIT;

			return true;
		}

		public bool Read(ref uint pValue)
		{
			if (Available < SIZEOF_32BIT)
				return false;

			pValue = BitConverter.ToUInt32(mBuffer, mCursor);
			mCursor += SIZEOF_32BIT;

			return true;
		}

		public bool Read(ref float pValue)
		{
			if (Available < SIZEOF_32BIT)
				return false;

			pValue = BitConverter.ToSingle(mBuffer, mCursor);
			mCursor += SIZEOF_32BIT;

			return true;
		}

		public bool Read(ref long pValue)
		{
			if (Available < SIZEOF_64BIT)
				return false;

			pValue = BitConverter.ToInt64(mBuffer, mCursor);
			mCursor += SIZEOF_64BIT;

			return true;
		}

		public bool Read(ref ulong pValue)
		{
			if (Available < SIZEOF_64BIT)
				return false;

			pValue = BitConverter.ToUInt64(mBuffer, mCursor);
			mCursor += SIZEOF_64BIT;

			return true;
		}

		public bool Read(ref double pValue)
		{
			if (Available < SIZEOF_64BIT)
				return false;

			pValue = BitConverter.ToDouble(mBuffer, mCursor);
			mCursor += SIZEOF_64BIT;

			return true;
		}

		public bool Read(ref string pValue)
		{
			// Layout is a ushort byte count then that many bytes in mEncoding; e.g. prefix 5 with
			// 3 bytes after it fails.
			ushort len = 0;
			if (!Read(ref len))
				return false;

			// If the text is short, the cursor goes back before the prefix, as for any failed read.
			if (Available < len)
			{
				mCursor -= SIZEOF_16BIT;
				return false;
			}

			pValue = mEncoding.GetString(mBuffer, mCursor, len);
			mCursor += len;

			return true;
		}
		#endregion

		#region PUBLIC_WRITE_METHODS
		/// <summary>
		/// Appends at mLength after Prepare makes room.
		/// </summary>
		public bool Write(byte[] pBuf, int pIndex, int pLength)
		{
			if (!Prepare(pLength))
				return false;

			Buffer.BlockCopy(pBuf, pIndex, this.mBuffer, this.mLength, pLength);
			this.mLength += pLength;

			return true;
		}

		public bool Write(bool pValue)
		{
			if (!Prepare(1))
				return false;

			this.mBuffer[mLength++] = Convert.ToByte(pValue);
			return true;
		}

		public bool Write(byte pValue)
		{
			if (!Prepare(1))
				return false;

			this.mBuffer[mLength++] = pValue;
			return true;
		}

		public bool Write(sbyte pValue)
		{
			if (!Prepare(1))
				return false;

			this.mBuffer[mLength++] = (byte)pValue;
			return true;
		}

		public bool Write(short pValue)
		{
			if (!Prepare(SIZEOF_16BIT))
				return false;

			Buffer.BlockCopy(BitConverter.GetBytes(pValue), 0, this.mBuffer, this.mLength, SIZEOF_16BIT);
			this.mLength += SIZEOF_16BIT;

			return true;
		}

		public bool Write(ushort pValue)
		{
			if (!Prepare(SIZEOF_16BIT))
				return false;

			Buffer.BlockCopy(BitConverter.GetBytes(pValue), 0, this.mBuffer, this.mLength, SIZEOF_16BIT);
			this.mLength += SIZEOF_16BIT;

			return true;
		}

		public bool Write(int pValue)
		{
			if (!Prepare(SIZEOF_32BIT))
				return false;

			Buffer.BlockCopy(BitConverter.GetBytes(pValue), 0, this.mBuffer, this.mLength, SIZEOF_32BIT);
			this.mLength += SIZEOF_32BIT;

			return true;
		}

		public bool Write(uint pValue)
		{
			if (!Prepare(SIZEOF_32BIT))
				return false;

			Buffer.BlockCopy(BitConverter.GetBytes(pValue), 0, this.mBuffer, this.mLength, SIZEOF_32BIT);
			this.mLength += SIZEOF_32BIT;

			return true;
		}

		public bool Write(float pValue)
		{
			if (!Prepare(SIZEOF_32BIT))
				return false;

			Buffer.BlockCopy(BitConverter.GetBytes(pValue), 0, this.mBuffer, this.mLength, SIZEOF_32BIT);
			this.mLength += SIZEOF_32BIT;

			return true;
		}

		public bool Write(long pValue)
		{
			if (!Prepare(SIZEOF_64BIT))
				return false;

			Buffer.BlockCopy(BitConverter.GetBytes(pValue), 0, this.mBuffer, this.mLength, SIZEOF_64BIT);
			this.mLength += SIZEOF_64BIT;

			return true;
		}

		public bool Write(ulong pValue)
		{
			if (!Prepare(SIZEOF_64BIT))
				return false;

			Buffer.BlockCopy(BitConverter.GetBytes(pValue), 0, this.mBuffer, this.mLength, SIZEOF_64BIT);
			this.mLength += SIZEOF_64BIT;

			return true;
		}

		public bool Write(double pValue)
		{
			if (!Prepare(SIZEOF_64BIT))
				return false;

			Buffer.BlockCopy(BitConverter.GetBytes(pValue), 0, this.mBuffer, this.mLength, SIZEOF_64BIT);
			this.mLength += SIZEOF_64BIT;

			return true;
		}

		public bool Write(string pValue)
		{
			// Encoding first makes the prefix count bytes, not characters; Convert.ToUInt16 throws
			// OverflowException past 65535 bytes.
			var buf = mEncoding.GetBytes(pValue);
			return Write(Convert.ToUInt16(buf.Length)) && Write(buf, 0, buf.Length);
		}
		#endregion

		#region PRIVATE_BUFFER_MANAGEMENT
		/// <summary>
		/// Doubles capacity until mLength plus pNeeded fits: e.g. capacity 1024, length 1020, need
		/// 8 requires 1028, giving 2048. Fails without resizing once doubling passes OVERFLOW.
		/// </summary>
		private bool Prepare(int pNeeded)
		{
			if (pNeeded == 0)
				return true;

			int len = this.mBuffer.Length;
			int reqLen = this.mLength + pNeeded;

			// Doubling zero would never grow, so start from INIT.
			if (len == 0)
				len = INIT;

			while (len < reqLen)
			{
				len <<= 1; // multiple by 2
				if (len > OVERFLOW)
					return false;
			}

			if (len != this.mBuffer.Length)
				Array.Resize(ref this.mBuffer, len);

			return true;
		}

		/// <summary>
		/// Deflates the unread bytes, then rewrites the package from offset 0 as an int
		/// uncompressed size followed by the zlib data, leaving the cursor at 0.
		/// </summary>
		public bool Compress()
		{
			var decompressed_size = Available;
			byte[] compressed_bytes = null;
			
			using (var mem_stream = new MemoryStream(Available))
			{
				using (var zip_stream = new zlib.ZOutputStream(mem_stream, zlib.zlibConst.Z_DEFAULT_COMPRESSION))
				{
					zip_stream.Write(this.mBuffer, this.mCursor, decompressed_size);
				}
				// The zlib stream is disposed first so its final data reaches mem_stream.
				compressed_bytes = mem_stream.ToArray();
			}

			// update internal buffer
			this.mLength = 0;
			this.mCursor = 0;
			
			// Because length and cursor were reset, these writes overwrite the old contents.
			return Write(decompressed_size) && Write(compressed_bytes, 0, compressed_bytes.Length);
		}

		/// <summary>
		/// Reverses Compress: reads the int size, rejects zero, negatives or more than OVERFLOW,
		/// inflates all remaining bytes and makes the result the new buffer.
		/// </summary>
		public bool Decompress()
		{
			int len = 0;
			if (!Read(ref len))
				return false;
			if (len <= 0 || len > OVERFLOW)
				return false;

			byte[] buf = new byte[len];
			using (var mem_stream = new MemoryStream(len))
			{
				using (var zip_stream = new zlib.ZOutputStream(mem_stream))
				{
					zip_stream.Write(this.mBuffer, this.mCursor, Available);
				}
				// The inflated array's length becomes the capacity for later writes.
				this.mBuffer = mem_stream.ToArray();
			}

			// update internal buffer
			this.mCursor = 0;
			// mLength is the declared size, or what zlib produced if that is less.
			this.mLength = Math.Min(len, this.mBuffer.Length);

			return true;
		}
		#endregion

		/// <summary>
		/// FileMode.Create truncates an existing file; write errors are ignored, but opening the
		/// file can still throw.
		/// </summary>
		public void DumpBinaryToFile(string pPath)
		{
			using (var fs = new FileStream(pPath, FileMode.Create, FileAccess.Write))
			{
				try
				{
					fs.Write(mBuffer, 0, mLength);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// Appends pHeader and a hex listing: 16 bytes per row as hex pairs, then the same bytes as
		/// characters with whitespace and control characters shown as '.'.
		/// </summary>
		public void DumpToFile(string pPath, string pHeader)
		{
			using (var fs = new StreamWriter(pPath, true))
			{
				fs.WriteLine(pHeader);

				// ToString joins hex pairs with '-', so splitting gives one entry per byte.
				var parts = (mLength > 0 ? BitConverter.ToString(mBuffer, 0, mLength) : "").Split(new char[] { '-' });
				var sb1 = new StringBuilder();
				var sb2 = new StringBuilder();

				// Empty data writes only the header.
				if (mLength > 0)
				{
					char ch;
					for (int i = 0; i < parts.Length; i++)
					{
						ch = Convert.ToChar(mBuffer[i]);
						sb1.Append(parts[i]);
						sb1.Append(' ');
						if (Char.IsWhiteSpace(ch) || Char.IsControl(ch))
							ch = '.';
						sb2.Append(ch);
						if (((i + 1) % 16) == 0)
						{
							fs.WriteLine("{0} {1}", sb1, sb2);
							sb1.Length = 0;
							sb2.Length = 0;
						}
					}
					// A short last row is padded to 48 characters; e.g. 20 bytes leave a 4-byte
					// row, 12 hex characters plus 36 spaces.
					if (sb1.Length > 0)
					{
						if (sb1.Length < (16 * 3))
							sb1.Append(new string(' ', (16 * 3) - sb1.Length));
						fs.WriteLine("{0} {1}", sb1, sb2);
					}

					fs.WriteLine("----------");
				}
			}
		}
	}
}
