/*
 * Sky values that WeatherManager.Rain applies, plus the sound object switched on for the rain's
 * duration.
 */
namespace MelviTor
{
    using System;
    using UnityEngine;

    [Serializable]
    public class RainWeatherSettings
    {
        public float SunIntensity;
        public Color SkyTint;
        public bool Clouds;
        public GameObject SoundObj;
    }
}
