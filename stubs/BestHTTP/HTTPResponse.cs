// Stand-in for BestHTTP's HTTPResponse: the status line and body of a finished request.
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		readonly byte[] data;

		public int StatusCode { get; private set; }
		public string Message { get; private set; }

		// 2xx, or 304 (not modified).
		public bool IsSuccess { get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; } }

		public string DataAsText { get { return data == null ? null : Encoding.UTF8.GetString(data); } }

		internal HTTPResponse(int statusCode, string message, byte[] data)
		{
			StatusCode = statusCode;
			Message = message;
			this.data = data;
		}
	}
}
