/*
 * Exercises Package as a write-then-read byte buffer. Every value type round-trips in order, and a
 * failed read leaves the read position where it was, so the caller can retry when more bytes
 * arrive. Compression round-trips the unread bytes, decompression rejects bad declared sizes, and
 * the two dump methods write raw bytes or a hex listing. Writes append at the end while reads
 * advance a separate position, and Available counts the bytes between them.
 */
using System;
using System.IO;
using System.Text;
using Dratavo;
using Xunit;

namespace Dratavo.Tests
{
    public class PackageTests
    {
        [Fact]
        public void EveryValueKindReadsBackInOrder()
        {
            var p = new Package(Encoding.UTF8);
            Assert.True(p.Write(new byte[] { 9, 8 }, 0, 2) && p.Write(true) && p.Write((byte)200)
                && p.Write((sbyte)-128) && p.Write((sbyte)127) && p.Write((short)-2) && p.Write((ushort)65000)
                && p.Write(-3) && p.Write(4000000000u) && p.Write(1.5f) && p.Write(-5L)
                && p.Write(ulong.MaxValue) && p.Write(2.25) && p.Write("grüß"));

            var buf = new byte[2];
            bool b = false; byte u8 = 0; sbyte s1 = 0, s2 = 0; short i16 = 0; ushort u16 = 0; int i32 = 0;
            uint u32 = 0; float f = 0; long i64 = 0; ulong u64 = 0; double d = 0; string s = null;
            // Reads must use the same order and types as the writes, since each one takes the next
            // bytes from the read position.
            Assert.True(p.Read(buf, 0, 2) && p.Read(ref b) && p.Read(ref u8) && p.Read(ref s1) && p.Read(ref s2)
                && p.Read(ref i16) && p.Read(ref u16) && p.Read(ref i32) && p.Read(ref u32) && p.Read(ref f)
                && p.Read(ref i64) && p.Read(ref u64) && p.Read(ref d) && p.Read(ref s));
            Assert.Equal(new byte[] { 9, 8 }, buf);
            Assert.True(b);
            Assert.Equal(200, u8);
            Assert.Equal(-128, s1);
            Assert.Equal(127, s2);
            Assert.Equal(-2, i16);
            Assert.Equal(65000, u16);
            Assert.Equal(-3, i32);
            Assert.Equal(4000000000u, u32);
            Assert.Equal(1.5f, f);
            Assert.Equal(-5L, i64);
            Assert.Equal(ulong.MaxValue, u64);
            Assert.Equal(2.25, d);
            Assert.Equal("grüß", s);
            Assert.Equal(0, p.Available);
        }

        [Fact]
        public void FailedReadsLeaveTheCursorForARetry()
        {
            var p = new Package(Encoding.ASCII, new byte[] { 1, 2, 3 });
            int i = 0;
            // An int needs more than the three bytes present, so the read fails and Available
            // stays 3.
            Assert.False(p.Read(ref i));
            Assert.Equal(3, p.Available);

            // The length prefix says 5 bytes, but only 2 have arrived.
            p = new Package(Encoding.ASCII);
            p.Write((ushort)5);
            p.Write(Encoding.ASCII.GetBytes("ab"), 0, 2);
            string s = null;
            Assert.False(p.Read(ref s));
            // Four bytes still available means the two-byte prefix was not consumed either, so the
            // retry below starts again at the prefix and reads all five characters.
            Assert.Equal(4, p.Available);
            p.Write(Encoding.ASCII.GetBytes("cde"), 0, 3);
            Assert.True(p.Read(ref s));
            Assert.Equal("abcde", s);
        }

        [Fact]
        public void CompressThenDecompressGivesBackTheUnreadBytes()
        {
            var p = new Package(Encoding.UTF8);
            p.Write(7);
            for (int i = 0; i < 500; i++)
                p.Write("line " + i);
            int first = 0;
            // Reading the first int before compressing shows that only the unread bytes are
            // compressed and restored.
            p.Read(ref first);
            var unread = p.Available;

            Assert.True(p.Compress());
            Assert.True(p.Length < unread);
            Assert.True(p.Decompress());
            Assert.Equal(unread, p.Available);
            string s = null;
            for (int i = 0; i < 500; i++)
            {
                Assert.True(p.Read(ref s));
                Assert.Equal("line " + i, s);
            }
        }

        [Fact]
        public void DecompressRefusesZeroOrOversizedDeclaredSizes()
        {
            foreach (var size in new[] { 0, 32 * 1024 * 1024 + 1 })
            {
                var p = new Package(Encoding.UTF8);
                // Each buffer carries a declared size, either zero or one byte past 32 MiB, ahead
                // of eight bytes of data, and both sizes are refused.
                p.Write(size);
                p.Write(new byte[] { 0x78, 0x9C, 3, 0, 0, 0, 0, 1 }, 0, 8);
                Assert.False(p.Decompress());
            }
        }

        [Fact]
        public void DumpsWriteTheContent()
        {
            var path = Path.GetTempFileName();
            try
            {
                new Package(Encoding.ASCII, new byte[] { 1, 2, 3 }).DumpBinaryToFile(path);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));
                var p = new Package(Encoding.ASCII);
                p.Write(new byte[] { 1, 2, 3 }, 0, 3);
                p.DumpBinaryToFile(path);
                Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(path));

                // Removing the file first means the lines read back come only from this dump.
                File.Delete(path);
                p = new Package(Encoding.ASCII);
                var text = Encoding.ASCII.GetBytes("ABCDEFGHIJKLMNO\tXYZ");
                p.Write(text, 0, text.Length);
                p.DumpToFile(path, "header");
                var lines = File.ReadAllLines(path);
                // Nineteen bytes make one row of sixteen and one of three. Each byte takes three
                // columns, so the short row is padded with forty spaces to keep the text column
                // aligned, and the tab shows as a dot.
                Assert.Equal(new[]
                {
                    "header",
                    "41 42 43 44 45 46 47 48 49 4A 4B 4C 4D 4E 4F 09  ABCDEFGHIJKLMNO.",
                    "58 59 5A" + new string(' ', 40) + " XYZ",
                    "----------",
                }, lines);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
