/*
 * Serializes a string list as a UInt16 count followed by each string in the buffer's own string
 * encoding. Read stops at the first failed string and keeps only the strings read before it. Write
 * emits Count and then each string, stopping at the first failure.
 */
using System;
using System.Collections.Generic;

namespace Dratavo
{
    public sealed class PackableStringList : List<string>, IPackable
    {
        #region IPackable Members

        public bool Read(IReadable stream)
        {
            UInt16 iSize = 0;

            if (!stream.Read(ref iSize))
                return false;

            this.Capacity = iSize;
            bool bRet = true;

            string aStr = null;
            for (int i = 0; bRet && i < Capacity; ++i)
            {
                // The assignment inside the condition records each read's result for the loop
                // test, so a failed read adds nothing and ends the loop.
                if ((bRet = stream.Read(ref aStr)) == true)
                    this.Add(aStr);
            }

            return bRet;
        }

        public bool Write(IWriteable stream)
        {
            return (stream.Write(Convert.ToUInt16(Count)) && TrueForAll(delegate(string s) { return stream.Write(s); }));
        }

        #endregion
    }
}
