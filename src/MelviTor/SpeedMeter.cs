using UnityEngine;

namespace MelviTor
{
    /// <summary>
    /// speed is how fast the object moved in the last physics step.
    /// </summary>
    public class SpeedMeter : MonoBehaviour
    {
        public float speed;
        private Vector3 lastPosition;

        private void Start()
        {
            lastPosition = transform.position;
        }

        private void FixedUpdate()
        {
            speed = Vector3.Distance(transform.position, lastPosition) / Time.fixedDeltaTime;
            lastPosition = transform.position;
        }
    }
}
