/*
 * Internal deflate variants: stored without compression, fast, or slow.
 */
namespace BestHTTP.Decompression.Zlib
{
	internal enum DeflateFlavor
	{
		Store,
		Fast,
		Slow
	}
}
