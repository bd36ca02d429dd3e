/*
 * Internal states an HTTP connection can be in, Initial through Closed.
 */
namespace BestHTTP
{
	internal enum HTTPConnectionStates
	{
		Initial,
		Processing,
		Redirected,
		Upgraded,
		WaitForProtocolShutdown,
		WaitForRecycle,
		Free,
		AbortRequested,
		TimedOut,
		Closed
	}
}
