using System;
using System.Collections.Generic;
using System.Linq;

namespace Dratavo.Hearth.Common
{
    public class Archetypes
    {



        public class ArchetypeDeck
        {
            public int ID { get; set; }
            public string Name { get; set; }
            public int Type { get; set; }
            public bool IsDefault { get; set; }
            public int ClassType { get; set; }
            public List<List<string>> Cards { get; set; }
        }

        /// <summary>
        /// Matches a list of cards against the archetypes to find the best match.  Provide the current
        /// opponents play to make a best match.
        /// </summary>
        /// <param name="cards">An array of string ids for cards played by your opponent</param>
        /// <param name="archetypes">An array of arque types returned by an API call</param>
        /// <returns>The id of the best match from the archetypes provided, or 0 if there is none</returns>
        public static int GetArchetypeValue(IEnumerable<string> cards, IEnumerable<ArchetypeDeck> archetypes)
        {
            // Make sure we start with a default value
            var result = 0;

            // Build the matches list.
            var matches = new List<KeyValuePair<int, decimal>>();
            foreach (var archetype in archetypes)
            {
                var deck = archetype.Cards;
                foreach (var archetypeList in deck)
                {
                    // The template cards the opponent has not played, each repeat counted.
                    var cardDifference = archetypeList.Where(c => !cards.Contains(c));
                    // Each inner card list gets its own entry under the archetype's ID, so an
                    // archetype with several lists competes through each of them. An empty list
                    // divides by zero and throws.
                    matches.Add(new KeyValuePair<int, decimal>(archetype.ID, ((decimal)archetypeList.Count() - cardDifference.Count()) / archetypeList.Count()));
                }
            }

            // sort the match list
            var sortedMatches = from m in matches
                                orderby m.Value descending
                                select m;

            // At least one match was found.
            if (sortedMatches.Count() > 0)
            {
                var best1 = sortedMatches.First();

                // skip matches of 30% or less
                if (best1.Value <= 0.3M)
                    return result;

                if (sortedMatches.Count() > 1)
                {
                    // If another archetype ties with the top share, 0 is returned.
                    if (sortedMatches.Skip(1).Any(m => m.Value == best1.Value && m.Key != best1.Key))
                        return result;
                }

                result = best1.Key;
            }

            return result;
        }


    }
}
