using UnityEngine;

namespace MelviTor
{
    /// <summary>
    /// While Active, turns the upper body toward the camera's aim target.
    /// </summary>
    public class AimController : MonoBehaviour
    {
        public bool Active;
        public bool rightaimcrouch;
        public Transform Spine;
        public Transform Target;

        private void LateUpdate()
        {
            if (Active)
            {
                Spine.LookAt(Target.position);
            }
        }
    }
}
