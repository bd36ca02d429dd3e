/*
 * Callback type that receives a single HTTPRequest and returns nothing.
 */
namespace BestHTTP
{
	public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);
}
