/*
 * Serializes a list of elements whose count is fixed by the constructor and is not written to the
 * buffer. Read adds and reads Capacity new elements in order and stops at the first failure. Write
 * writes each element, and TrueForAll stops at the first element that returns false.
 */
using System.Collections.Generic;

namespace Dratavo
{
    public sealed class PackableArray<T> : List<T>, IPackable where T : class, IPackable, new()
    {
        public PackableArray(int pSize)
        {
            Capacity = pSize;
        }

        #region IPackable Members

        public bool Read(IReadable pBuf)
        {
            bool bRet = true;

            for (int i = 0; bRet && i < Capacity; ++i)
            {
                this.Add(new T());
                bRet = this[i].Read(pBuf);
            }

            return bRet;
        }

        public bool Write(IWriteable pBuf)
        {
            return TrueForAll(delegate(T e) { return e.Write(pBuf); });
        }

        #endregion
    }
}
