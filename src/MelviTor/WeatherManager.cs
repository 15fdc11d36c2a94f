/*
 * Alternates the sky between clear and rainy settings on a timer. Update counts dry time and rolls
 * for rain each time RainInterval is reached. Rain applies the rain sky, enables its sound and
 * starts RainTimer. After a random duration, RainTimer silences the sound and calls Default to
 * restore the clear settings. NowRain stops the dry timer while it is raining.
 */
namespace MelviTor
{
    using System.Collections;
    using UnityEngine;
    using uSky;

    public class WeatherManager : MonoBehaviour
    {
        public float TimerRain;
        public float RainInterval;
        public float MinRaintTime;
        public float MaxRainTime;
        public uSkyLight _SkyLight;
        public uSkyManager _uskymanager;
        public GameManager _manager;
        public DistanceCloud _cloud;
        public DefaultWeatherSettings DefSett;
        public RainWeatherSettings RainSett;
        public bool NowRain;
        public bool NowDef;

        private void Awake()
        {
            // These scene searches replace any inspector assignment of the four references.
            this._manager = FindObjectOfType<GameManager>();
            this._SkyLight = FindObjectOfType<uSkyLight>();
            this._uskymanager = FindObjectOfType<uSkyManager>();
            this._cloud = FindObjectOfType<DistanceCloud>();
        }

        public void Default()
        {
            this.NowDef = true;
            this._SkyLight.SunIntensity = this.DefSett.SunIntensity;
            this._uskymanager.SkyTint = this.DefSett.SkyTint;
            this._cloud.RenderCloudsDome = this.DefSett.Clouds;
        }

        public void Rain()
        {
            this._SkyLight.SunIntensity = this.RainSett.SunIntensity;
            this._uskymanager.SkyTint = this.RainSett.SkyTint;
            this._cloud.RenderCloudsDome = this.RainSett.Clouds;
            this.RainSett.SoundObj.SetActive(true);
            this.NowDef = false;
            this.NowRain = true;
            base.StartCoroutine(this.RainTimer());
        }

        private IEnumerator RainTimer()
        {
            // Random.Range with float arguments returns a duration between MinRaintTime and
            // MaxRainTime, inclusive.
            yield return new WaitForSeconds(Random.Range(this.MinRaintTime, this.MaxRainTime));
            this.NowRain = false;
            this.RainSett.SoundObj.SetActive(false);
            this.Default();
        }

        private void Update()
        {
            if (!this.NowRain)
            {
                this.TimerRain += Time.deltaTime;
                if (this.TimerRain >= this.RainInterval)
                {
                    // The integer Range excludes 10, so the roll is 0 to 9 and five values are
                    // even, giving a 50% chance of rain. For example, with RainInterval at 60, a
                    // roll happens after every 60 s of dry weather, rain or not.
                    int randomnum = Random.Range(0, 10);
                    if ((randomnum % 2) == 0)
                    {
                        this.Rain();
                    }
                    this.TimerRain = 0f;
                }
            }
        }
    }
}
