// Stand-in for BestHTTP's HTTPManager: only its Logger, which writes to the engine's log.
namespace BestHTTP
{
	public static class HTTPManager
	{
		public static HTTPLogger Logger { get; } = new HTTPLogger();
	}

	public class HTTPLogger
	{
		public void Warning(string division, string msg)
		{
			UnityEngine.Debug.Log(string.Format("[{0}] Warning: {1}", division, msg));
		}

		public void Error(string division, string msg)
		{
			UnityEngine.Debug.Log(string.Format("[{0}] Error: {1}", division, msg));
		}
	}
}
