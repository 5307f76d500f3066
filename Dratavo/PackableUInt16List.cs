/*
 * Serializes a list of UInt16 values as a UInt16 count followed by the values. Read adds each
 * value as it succeeds and stops at the first failure, returning false. Write emits Count and then
 * every value, and TrueForAll stops at the first failed write.
 */
using System;
using System.Collections.Generic;

namespace Dratavo
{
    public sealed class PackableUInt16List : List<UInt16>, IPackable
    {
        #region IPackable Members

        public bool Read(IReadable pBuf)
        {
            UInt16 iSize = 0;

            if (!pBuf.Read(ref iSize))
                return false;

            Capacity = iSize;
            bool bRet = true;

            // A single variable receives each read, which works because the value is copied into
            // the list on Add.
            UInt16 aValue = 0;
            for (int i = 0; bRet && i < Capacity; ++i)
            {
                if ((bRet = pBuf.Read(ref aValue)) == true)
                    this.Add(aValue);
            }

            return bRet;
        }

        public bool Write(IWriteable pBuf)
        {
            return (pBuf.Write(Convert.ToUInt16(Count)) && TrueForAll(delegate(UInt16 s) { return pBuf.Write(s); }));
        }

        #endregion
    }
}
