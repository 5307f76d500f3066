/*
 * Five severity categories a log entry can be tagged with.
 */
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace Dratavo
{
	public enum ELogLevel
	{
		Info,
		Access,
		Warning,
		Error,
		Debug
	}
}
