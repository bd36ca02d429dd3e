/*
 * Internal progress states for one compression block: needs more, done, finishing, finished.
 */
namespace BestHTTP.Decompression.Zlib
{
	internal enum BlockState
	{
		NeedMore,
		BlockDone,
		FinishStarted,
		FinishDone
	}
}
