/*
 * One-byte result codes grouped by tens: stream and version, authentication, profile and add-on
 * errors, with connection failure and unknown at top.
 */
namespace Dratavo
{
	public enum StatusCode : byte
	{
		Ok = 0x0,
		InvalidStream,
		InvalidGameClientVersion,
		InvalidProfilerVersion,

		AuthenticationUnavailable = 10,
		AuthenticationFailed,
		AuthenticationInvalidSession,
		AuthenticationNotPremium,
		AuthenticationInvalidUser,
		AuthenticationError,

		ProfileInvalidGame = 20,
		ProfileNoData,

		AddOnNotFound = 30,
		AddOnNoHints,

		WebConnectionFailure = 0xFE,
		Unknown = 0xFF
	}
}
