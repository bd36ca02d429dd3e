using System;

namespace DigitalRubyShared
{
    public class AsteroidScript : UnityEngine.MonoBehaviour
    {
        // Use this for initialization

        private void Start()
        {
        }

        // Update is called once per frame

        private void Update()
        {
        }

        /// <summary>
        /// Called once no camera renders this object, so off-screen asteroids destroy themselves.
        /// </summary>
        private void OnBecameInvisible()
        {
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
