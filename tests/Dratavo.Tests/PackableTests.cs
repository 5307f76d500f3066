/*
 * Round-trips the packable collections through one Package and checks that reads of data cut short
 * return false. Collections written back to back are read in the same order from the same buffer,
 * and a zero Available afterwards shows each read took exactly its own bytes.
 */
using System.Linq;
using System.Text;
using Dratavo;
using Xunit;

namespace Dratavo.Tests
{
    public class PackableTests
    {
        /// <summary>
        /// Minimal element type that packs its one int field, so the collections can be tested
        /// apart from any real payload.
        /// </summary>
        public sealed class Item : IPackable
        {
            public int Value;

            public bool Write(IWriteable pBuf)
            {
                return pBuf.Write(Value);
            }

            public bool Read(IReadable pBuf)
            {
                return pBuf.Read(ref Value);
            }
        }

        [Fact]
        public void ListsReadBackWhatWasWritten()
        {
            var p = new Package(Encoding.UTF8);
            // More than 32767 elements, which a short index could not count.
            var list = new PackableList<Item>();
            list.AddRange(Enumerable.Range(0, 40000).Select(i => new Item { Value = i }));
            var array = new PackableArray<Item>(2) { new Item { Value = 5 }, new Item { Value = 6 } };
            var strings = new PackableStringList { "a", "bc" };
            var numbers = new PackableUInt16List { 1, 65535 };
            Assert.True(list.Write(p) && array.Write(p) && strings.Write(p) && numbers.Write(p));

            var list2 = new PackableList<Item>();
            var array2 = new PackableArray<Item>(2);
            var strings2 = new PackableStringList();
            var numbers2 = new PackableUInt16List();
            Assert.True(list2.Read(p) && array2.Read(p) && strings2.Read(p) && numbers2.Read(p));
            Assert.Equal(Enumerable.Range(0, 40000), list2.Select(e => e.Value));
            Assert.Equal(new[] { 5, 6 }, array2.Select(e => e.Value));
            Assert.Equal(strings, strings2);
            Assert.Equal(numbers, numbers2);
            Assert.Equal(0, p.Available);
        }

        [Fact]
        public void ReadsOfAStreamCutShortReturnFalse()
        {
            var p = new Package(Encoding.UTF8);
            // A count of three followed by a single int, so only the first of the three elements
            // is present.
            p.Write((ushort)3);
            p.Write(1);
            var oneOfThree = p.InnerBuffer.Take(p.Length).ToArray();
            Assert.False(new PackableList<Item>().Read(new Package(Encoding.UTF8, oneOfThree)));
            Assert.False(new PackableArray<Item>(3).Read(new Package(Encoding.UTF8, oneOfThree)));
            // Each of these buffers ends before the entries its count asks for.
            Assert.False(new PackableStringList().Read(new Package(Encoding.UTF8, new byte[] { 2, 0, 1, 0, 65 })));
            Assert.False(new PackableUInt16List().Read(new Package(Encoding.UTF8, new byte[] { 2, 0, 1, 0 })));
            // A single byte cannot hold even the count, so the read fails before any element is
            // read.
            Assert.False(new PackableUInt16List().Read(new Package(Encoding.UTF8, new byte[] { 2 })));
        }
    }
}
