/*
 * Progress callback with the request, downloaded byte count and total download length.
 */
namespace BestHTTP
{
	public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);
}
