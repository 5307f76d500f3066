/*
 * Contracts for binary serialization: an IPackable writes itself into an IWriteable and rebuilds
 * itself from an IReadable, and those two move raw byte ranges, primitives and strings, with each
 * call's bool telling whether it succeeded.
 */
namespace Dratavo
{
	public interface IPackable
	{
		bool	Write(IWriteable pBuf);
		bool	Read(IReadable pBuf);
	}

	public interface IReadable
	{
		/// <summary>
		/// Read values come back through ref parameters, and false means the data ran short.
		/// </summary>
		bool Read(byte[] pBuf, int pIndex, int pLength);
		bool Read(ref bool pValue);
		bool Read(ref byte pValue);
		bool Read(ref sbyte pValue);
		bool Read(ref short pValue);
		bool Read(ref ushort pValue);
		bool Read(ref int pValue);
		bool Read(ref uint pValue);
		bool Read(ref float pValue);
		bool Read(ref long pValue);
		bool Read(ref ulong pValue);
		bool Read(ref double pValue);
		bool Read(ref string pValue);
	}

	public interface IWriteable
	{
		bool Write(byte[] pBuf, int pIndex, int pLength);
		bool Write(bool pValue);
		bool Write(byte pValue);
		bool Write(sbyte pValue);
		bool Write(short pValue);
		bool Write(ushort pValue);
		bool Write(int pValue);
		bool Write(uint pValue);
		bool Write(float pValue);
		bool Write(long pValue);
		bool Write(ulong pValue);
		bool Write(double pValue);
		bool Write(string pValue);
	}
}
