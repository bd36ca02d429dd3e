/*
 * Internal reasons for retrying a request: reconnect, authenticate, proxy-authenticate, or none.
 */
namespace BestHTTP
{
	internal enum RetryCauses
	{
		None,
		Reconnect,
		Authenticate,
		ProxyAuthenticate
	}
}
