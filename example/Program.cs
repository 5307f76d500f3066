/*
 * Exercises two library features in turn: values and a PackableStringList are written into a
 * Package, which is compressed, decompressed and read back, and then a small set of archetype
 * decks is matched against a list of played cards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dratavo;
using Dratavo.Hearth.Common;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // Pack a few values and a string list, compress and decompress, then read them back.
            var package = new Package(Encoding.UTF8);
            var names = new PackableStringList { "Alice", "Bob", "Carol" };
            package.Write(42);
            package.Write(3.5);
            package.Write("hello");
            names.Write(package);

            package.Compress();
            // Length is printed between Compress and Decompress, so it shows the compressed size.
            Console.WriteLine("compressed: {0} bytes", package.Length);
            package.Decompress();

            // The targets start with default values because Read fills them by reference.
            int number = 0;
            double real = 0;
            string text = null;
            var namesRead = new PackableStringList();
            package.Read(ref number);
            package.Read(ref real);
            package.Read(ref text);
            // The reads mirror the writes in type and order: int, double, string, then the list.
            namesRead.Read(package);
            Console.WriteLine("read back: {0}, {1}, {2}, [{3}]", number, real, text, string.Join(", ", namesRead));

            // Match an opponent's played cards against three small archetypes.
            var archetypes = new List<Archetypes.ArchetypeDeck>
            {
                new Archetypes.ArchetypeDeck { ID = 1, Name = "Aggro", Cards = new List<List<string>> { new List<string> { "A1", "A2", "A3", "A4" } } },
                new Archetypes.ArchetypeDeck { ID = 2, Name = "Control", Cards = new List<List<string>> { new List<string> { "C1", "C2", "C3" } } },
                new Archetypes.ArchetypeDeck { ID = 3, Name = "Combo", Cards = new List<List<string>> { new List<string> { "X1", "X2" } } },
            };
            // Three of these four cards are in Aggro's list of four, one is in Control's list of
            // three, and none is in Combo's.
            var played = new[] { "A1", "A3", "A4", "C2" };
            Console.WriteLine("archetype: {0}", Archetypes.GetArchetypeValue(played, archetypes));
        }
    }
}
