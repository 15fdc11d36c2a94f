/*
 * On Awake, turns its renderer red through a per-object material instance.
 */
using UnityEngine;

public class example : MonoBehaviour
{
    private void Awake()
    {
        base.GetComponent<Renderer>().material.color = Color.red;
    }
}
