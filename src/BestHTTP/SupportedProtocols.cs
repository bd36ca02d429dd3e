/*
 * Protocols recognised: plain HTTP, WebSocket, Server-Sent Events, or Unknown.
 */
namespace BestHTTP
{
	public enum SupportedProtocols
	{
		Unknown,
		HTTP,
		WebSocket,
		ServerSentEvents
	}
}
