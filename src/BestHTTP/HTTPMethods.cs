/*
 * HTTP verbs a request can use, each stored in one byte.
 */
namespace BestHTTP
{
	public enum HTTPMethods : byte
	{
		Get = 0,
		Head = 1,
		Post = 2,
		Put = 3,
		Delete = 4,
		Patch = 5,
		Merge = 6,
		Options = 7
	}
}
