// Stand-in for Digital Ruby's Fingers (DigitalRubyShared.FingersPanRotateScaleScript), the drag,
// turn and pinch gesture script on figures and props. Gestures are not rebuilt: it holds its lock.
using UnityEngine;

namespace DigitalRubyShared
{
	public class FingersPanRotateScaleScript : MonoBehaviour
	{
		// true: the object is not moved by gestures.
		public bool isLockMover;

		// Releases the script's gestures before the object is destroyed; the stand-in has none.
		public void DestroyThis()
		{
		}
	}
}
