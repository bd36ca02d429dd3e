/*
 * Flush modes for zlib operations, numbered from None (0) to Finish (4).
 */
namespace BestHTTP.Decompression.Zlib
{
	public enum FlushType
	{
		None = 0,
		Partial = 1,
		Sync = 2,
		Full = 3,
		Finish = 4
	}
}
