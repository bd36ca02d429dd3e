/*
 * Internal callback signature taking a single ConnectionBase and returning nothing.
 */
namespace BestHTTP
{
	internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
