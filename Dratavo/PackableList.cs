/*
 * Serializes a list as a UInt16 count followed by each element's own encoding. Read sets Capacity
 * from that count, then adds and reads new T instances until one fails. Write emits Count and then
 * every element, stopping at the first failure.
 */
using System;
using System.Collections.Generic;

namespace Dratavo
{
    public sealed class PackableList<T> : List<T>, IPackable where T : class, IPackable, new()
    {
        #region IPackable Members

        public bool Read(IReadable pBuf)
        {
            UInt16 iSize = 0x00;

            if (pBuf.Read(ref iSize) == false)
                return false;

            // A count of zero reads no elements and returns true.
            Capacity = iSize;
            bool bRet = true;

            for (int i = 0; bRet && i < Capacity; ++i)
            {
                Add(new T());
                bRet = this[i].Read(pBuf);
            }

            return bRet;
        }

        public bool Write(IWriteable pBuf)
        {
            // Convert.ToUInt16 throws OverflowException when Count is above 65535, so a longer
            // list cannot be written.
            return (pBuf.Write(Convert.ToUInt16(Count)) && TrueForAll(delegate(T e) { return e.Write(pBuf); }));
        }

        #endregion
    }
}
