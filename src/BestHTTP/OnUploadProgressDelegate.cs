/*
 * Progress callback with the request, uploaded byte count and total upload length.
 */
namespace BestHTTP
{
	public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
