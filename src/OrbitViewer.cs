/*
 * Circles its object about world Y at Speed degrees per second around a point above Target,
 * turning to face the point every frame. SetTransform captures that point once, so the orbit does
 * not follow a target that moves later.
 */
using UnityEngine;

public class OrbitViewer : MonoBehaviour
{
    public Transform Target;
    public bool OrbitEnabled;
    public Vector3 Offset = Vector3.up;
    public float distance = 3f;
    public float Speed = 20f;
    private Vector3 TargetPos = Vector3.zero;

    /// <summary>
    /// Sets the orbit target. Position is reset only when the target changes or was never placed.
    /// </summary>
    public void SetTransform(Transform t)
    {
        this.OrbitEnabled = true;
        if (t != this.Target || this.TargetPos == Vector3.zero)
        {
            this.Target = t;
            this.TargetPos = t.position + this.Offset;
            // Subtracting a negative Z puts the viewer on the +Z side. For example, a target at
            // the origin with Offset up and distance 3 gives TargetPos (0,1,0) and a viewer at
            // (0,1,3).
            base.gameObject.transform.position = this.TargetPos - new Vector3(0f, 0f, -this.distance);
        }
    }

    private void Update()
    {
        if (this.OrbitEnabled)
        {
            if (this.TargetPos == Vector3.zero)
            {
                this.SetTransform(this.Target);
            }
            base.gameObject.transform.RotateAround(this.TargetPos, Vector3.up, this.Speed * Time.deltaTime);
            base.gameObject.transform.LookAt(this.TargetPos);
        }
    }
}
