// Stand-in for the engine's fish-eye image effect on a camera: holds its strength and, through
// enabled, whether it is on. Nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Fisheye : MonoBehaviour
	{
		public float strengthX = 0.05f;
		public float strengthY = 0.05f;
	}
}
