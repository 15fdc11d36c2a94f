/*
 * Clear-weather sky values that WeatherManager.Default copies into the sky components.
 */
namespace MelviTor
{
    using System;
    using UnityEngine;

    [Serializable]
    public class DefaultWeatherSettings
    {
        public float SunIntensity;
        public Color SkyTint;
        public bool Clouds;
    }
}
