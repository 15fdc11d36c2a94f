// Stand-in for the decal renderer: keeps the decals it is asked to draw; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class MyDecalRenderers : MonoBehaviour
{
    public static MyDecalRenderers SharedInstance;

    public DecalRenderer bloodEffectsRenderer = new DecalRenderer();

    private void Awake()
    {
        SharedInstance = this;
    }

    [System.Serializable]
    public class DecalRenderer
    {
        public List<Vector3> Decals = new List<Vector3>();

        public void DrawDecal(Vector3 position, float size, int index, Color color)
        {
            Decals.Add(position);
        }
    }
}
