/*
 * Internal stream formats; DEFLATE and GZIP follow on implicitly as 1951 and 1952.
 */
namespace BestHTTP.Decompression.Zlib
{
	internal enum ZlibStreamFlavor
	{
		ZLIB = 1950,
		DEFLATE,
		GZIP
	}
}
