/*
 * Each LateUpdate, after other scripts have moved things, the camera rebuilds its rotation from
 * yaw and pitch. It then places itself and AimTarget on that line through LookAt.
 */
using ControlFreak2;
using UnityEngine;

namespace MelviTor
{
    /// <summary>
    /// Third-person camera: turns with the mouse while CanControll, stays behind LookAt (nearer while
    /// aiming) and keeps AimTarget ahead of it.
    /// </summary>
    public class PlayerCamera : MonoBehaviour
    {
        public Transform MCamera;
        public Transform LookAt;
        public Transform AimTarget;
        public bool CanControll = true;
        public bool IsAimed;
        public bool IsCrouched;
        public bool IsAimedInCoverRight;
        public bool IsAimedInCoverLeft;
        public float Distance = 4f;
        public float AimDistance = 2f;
        public float AimTargetDistance = 10f;
        public float Sensitivity = 2f;
        private float yaw;
        private float pitch;

        private void Start()
        {
            // Starting yaw at the root's heading puts the camera behind the character.
            yaw = LookAt.root.eulerAngles.y;
        }

        private void LateUpdate()
        {
            if (CanControll)
            {
                yaw += CF2Input.GetAxis("Mouse X") * Sensitivity;
                // Mouse up lowers pitch, and a negative X rotation looks up, so the view ranges
                // from 40° up to 60° down.
                pitch = Mathf.Clamp(pitch - CF2Input.GetAxis("Mouse Y") * Sensitivity, -40f, 60f);
            }
            Quaternion turn = Quaternion.Euler(pitch, yaw, 0f);
            MCamera.rotation = turn;
            // With pitch and yaw 0, LookAt at (0,1.5,0) and Distance 4, the camera sits at
            // (0,1.5,-4) and AimTarget at (0,1.5,10).
            MCamera.position = LookAt.position - turn * Vector3.forward * (IsAimed ? AimDistance : Distance);
            AimTarget.position = LookAt.position + turn * Vector3.forward * AimTargetDistance;
        }
    }
}
