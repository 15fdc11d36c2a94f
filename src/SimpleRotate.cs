/*
 * Spins its object about its local Y axis at DegPerSec degrees per second, independent of frame
 * rate.
 */
using UnityEngine;

public class SimpleRotate : MonoBehaviour
{
    public float DegPerSec = 90f;

    private void Update()
    {
        base.gameObject.transform.Rotate(new Vector3(0f, this.DegPerSec * Time.deltaTime, 0f));
    }
}
