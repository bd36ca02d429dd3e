// Stand-in for BestHTTP's ConnectionBase, the connection type named by src/BestHTTP/HTTPConnectionRecycledDelegate.cs.
namespace BestHTTP
{
	internal abstract class ConnectionBase
	{
	}
}
