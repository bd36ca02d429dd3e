/*
 * Callback receiving the original request together with its HTTPResponse.
 */
namespace BestHTTP
{
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
