/*
 * Checks how GetArchetypeValue picks a deck ID from played cards: the best match wins, while a
 * weak match, an empty deck set or a tie between archetypes gives 0.
 */
using System.Collections.Generic;
using System.Linq;
using Dratavo.Hearth.Common;
using Xunit;

namespace Dratavo.Tests
{
    public class ArchetypesTests
    {
        /// <summary>
        /// Builds a deck with the given ID whose Cards holds one list per array passed in.
        /// </summary>
        static Archetypes.ArchetypeDeck Deck(int pId, params string[][] pLists)
        {
            return new Archetypes.ArchetypeDeck { ID = pId, Cards = pLists.Select(l => l.ToList()).ToList() };
        }

        [Fact]
        public void TheBestMatchAbove30PercentIsReturned()
        {
            var decks = new[] { Deck(1, new[] { "a", "b", "c", "d" }), Deck(2, new[] { "x", "y" }, new[] { "a", "z", "q" }) };
            // All three played cards are among deck 1's four, while each of deck 2's lists shares
            // at most one card with the hand.
            Assert.Equal(1, Archetypes.GetArchetypeValue(new[] { "a", "b", "c" }, decks));
            // Two lists of one archetype that tie at the top still name that archetype.
            Assert.Equal(2, Archetypes.GetArchetypeValue(new[] { "x", "z" }, new[] { Deck(1, new[] { "x", "q" }), Deck(2, new[] { "x", "z" }, new[] { "z", "x" }) }));
        }

        [Fact]
        public void WeakMissingOrTiedMatchesGiveZero()
        {
            var hand = new[] { "a", "b", "x" };
            // Only one of the seven template cards is played, which the test expects to be too
            // weak a match.
            Assert.Equal(0, Archetypes.GetArchetypeValue(hand, new[] { Deck(1, new[] { "a", "c", "d", "e", "f", "g", "h" }) }));
            Assert.Equal(0, Archetypes.GetArchetypeValue(hand, new Archetypes.ArchetypeDeck[0]));
            // Each deck shares exactly one of its two cards with the hand, so two different
            // archetypes tie.
            Assert.Equal(0, Archetypes.GetArchetypeValue(hand, new[] { Deck(1, new[] { "a", "c" }), Deck(2, new[] { "b", "d" }) }));
            // Repeated template cards that were not played count against the match.
            Assert.Equal(0, Archetypes.GetArchetypeValue(new[] { "x" }, new[] { Deck(1, new[] { "c", "c", "d", "d" }) }));
        }
    }
}
