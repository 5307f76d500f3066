/*
 * Builds a composite key by turning any number of values into strings, joining them with "|" and
 * caching the hash of the joined string. CustomKey does not override Equals or GetHashCode itself,
 * so dictionaries and sets only treat two keys as equal when they are given the nested comparer.
 */
using System;
using System.Collections.Generic;

namespace Dratavo
{
    public sealed class CustomKey
    {
        static Converter<object, string> sToStringConverter = o => o.ToString();
        private int mHashCode = 0;
        private string mKey = null;

        public CustomKey(params object[] pArgs)
        {
            // Example: new CustomKey(7, "x") gives "7|x". Because the parts are only joined,
            // ("a|b") and ("a", "b") produce the same key and compare equal.
            mKey = string.Join("|", Array.ConvertAll(pArgs, sToStringConverter));
            mHashCode = CalculateHash(mKey);
        }

        private int CalculateHash(string pKey)
        {
            return pKey.GetHashCode();
        }

        public sealed class CustomKeyComparer : IEqualityComparer<CustomKey>
        {
            /// <summary>
            /// Keys compare equal when their joined strings match; the hash only speeds the lookup.
            /// </summary>
            public bool Equals(CustomKey pX, CustomKey pY)
            {
                return pX.mKey == pY.mKey;
            }

            public int GetHashCode(CustomKey pObj)
            {
                return pObj.mHashCode;
            }
        }
    }
}
