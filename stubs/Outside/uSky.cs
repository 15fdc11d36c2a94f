// Stand-in for the uSky sky renderer: its components keep the values they are given; nothing is drawn.
using UnityEngine;

namespace uSky
{
    public class uSkyLight : MonoBehaviour
    {
        public float SunIntensity = 1f;
    }

    public class uSkyManager : MonoBehaviour
    {
        public Color SkyTint = Color.white;
    }

    public class DistanceCloud : MonoBehaviour
    {
        public bool RenderCloudsDome = true;
    }
}
