/*
 * Rain weather event that turns the base event's power into sky, rain and sound changes. Each
 * update lerps the cloud settings, raindrop emission, looped rain volume and the current day or
 * night light from clear values toward rain values by power. While power is at least 0.99 it also
 * counts down to lightning flashes, which run as coroutines on WorldController; once power drops
 * below that, any running flash is stopped. StartEvent records the starting light and shows the
 * rain object, and StopEvent hides it and stops the rain sound.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class NormalRainWeatherEvent : BaseWeatherEvent
    {
        /// <summary>
        /// Emission range at full power. Both limits scale linearly with power, so at 0.5 the
        /// emitter gives 50 to 500.
        /// </summary>
        private readonly int _maxRainDrops = 1000;
        private readonly int _minRainDrops = 100;
        protected const float RainCloudsBrightness = 0.4f;
        protected const float RainCloudsCoverage = 0.9f;
        protected const float RainCloudsOpacity = 1f;
        protected const float RainCloudsSize = 6f;

        private float _startLightIntens;
        private float _rainLightIntens;
        /// <summary>
        /// Seconds until the first flash at full rain; after each flash it is reset to a random 10
        /// to 30 seconds.
        /// </summary>
        private float _flashTimer = 5f;
        private Coroutine _flashCoroutine;

        protected override void UpdateStateData(float power)
        {
            base.UpdateStateData(power);

            // Below 0.99 the event is fading in or out. Both branches set the same values, and
            // only the full-power branch adds lightning.
            if (power < 0.99f)
            {
                SkyController.Clouds.Brightness = Mathf.Lerp(DefaultCloudsBrightness, RainCloudsBrightness, power);
                SkyController.Clouds.Coverage = Mathf.Lerp(DefaultCloudsCoverage, RainCloudsCoverage, power);
                SkyController.Clouds.Opacity = Mathf.Lerp(DefaultCloudsOpacity, RainCloudsOpacity, power);
                SkyController.Clouds.Size = Mathf.Lerp(DefaultCloudsSize, RainCloudsSize, power);

                RainDropsEmitter.minEmission = _minRainDrops * power;
                RainDropsEmitter.maxEmission = _maxRainDrops * power;

                GameManager.SoundManager.SetAtmoshereVolume("rain_looped", power);

                // Only the light of the current half of the day is darkened; the other is reset to
                // the intensity WeatherManager recorded at startup. Example: a day intensity of 1
                // with _rainLightIntens 0.4 gives 0.7 at power 0.5.
                if (SkyController.IsDay)
                {
                    SkyController.Day.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.DayLightIntens, _rainLightIntens, power);
                    SkyController.Night.LightIntensity = WorldController.WeatherManager.NightLightIntens;
                }
                else
                {
                    SkyController.Night.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.NightLightIntens, _rainLightIntens, power);
                    SkyController.Day.LightIntensity = WorldController.WeatherManager.DayLightIntens;
                }

                // Stopping a flash midway skips its restore step, so the cloud and light values
                // written above stay in place.
                if (_flashCoroutine != null)
                    WorldController.StopCoroutine(_flashCoroutine);
            }
            else
            {
                SkyController.Clouds.Brightness = Mathf.Lerp(DefaultCloudsBrightness, RainCloudsBrightness, power);
                SkyController.Clouds.Coverage = Mathf.Lerp(DefaultCloudsCoverage, RainCloudsCoverage, power);
                SkyController.Clouds.Opacity = Mathf.Lerp(DefaultCloudsOpacity, RainCloudsOpacity, power);
                SkyController.Clouds.Size = Mathf.Lerp(DefaultCloudsSize, RainCloudsSize, power);

                RainDropsEmitter.minEmission = _minRainDrops * power;
                RainDropsEmitter.maxEmission = _maxRainDrops * power;

                GameManager.SoundManager.SetAtmoshereVolume("rain_looped", power);

                if (SkyController.IsDay)
                {
                    SkyController.Day.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.DayLightIntens, _rainLightIntens, power);
                    SkyController.Night.LightIntensity = WorldController.WeatherManager.NightLightIntens;
                }
                else
                {
                    SkyController.Night.LightIntensity = Mathf.Lerp(WorldController.WeatherManager.NightLightIntens, _rainLightIntens, power);
                    SkyController.Day.LightIntensity = WorldController.WeatherManager.DayLightIntens;
                }

                // The countdown uses frame time, because ManualUpdate passes only the day value.
                _flashTimer -= Time.deltaTime;
                if (_flashTimer < 0)
                {
                    _flashCoroutine = WorldController.StartCoroutine(LightFlash());
                    _flashTimer = Random.Range(10f, 30f);
                }
            }
        }

        protected override void StartEvent()
        {
            base.StartEvent();
            RainDropsEmitter.minEmission = 0;
            RainDropsEmitter.maxEmission = 0;
            RainObject.SetActive(true);

            // The light in effect when the rain begins, day or night, sets the darkest rain light
            // at 0.4 of that value.
            _startLightIntens = SkyController.Day.LightIntensity;
            if(SkyController.IsNight)
                _startLightIntens = SkyController.Night.LightIntensity;
            
            _rainLightIntens = _startLightIntens * RainCloudsBrightness;

            // The rain loop is started with its second and third arguments at 0; UpdateStateData
            // then raises the volume with power.
            GameManager.SoundManager.PlayAtmoshere("rain_looped", 0, 0, true);
        }

        protected override void StopEvent()
        {
            base.StopEvent();
            RainDropsEmitter.minEmission = 0;
            RainDropsEmitter.maxEmission = 0;
            RainObject.SetActive(false);

            GameManager.SoundManager.StopAtmoshere("rain_looped", 0);
        }
        
        /// <summary>
        /// Brightens day light and cloud brightness from 0.4 toward 1.9 over 0.2 seconds, then
        /// brings them back down, then restores the values captured at the start. At 0.1 seconds
        /// the value is 0.4 + 1.5 × 0.5 = 1.15. After a further 0.6 seconds it plays thunder.
        /// </summary>
        private IEnumerator LightFlash()
        {
            var currentTime = 0f;
            var flashTime = 0.2f;
            
            var inputIntensity = SkyController.Day.LightIntensity;
            var cloudsBrightness = SkyController.Clouds.Brightness;
            
            while (currentTime < flashTime)
            {
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                SkyController.Day.LightIntensity = RainCloudsBrightness + 1.5f * currentTime / flashTime;
                SkyController.Clouds.Brightness = RainCloudsBrightness + 1.5f * currentTime / flashTime;
            }

            while (currentTime > 0)
            {
                currentTime -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
                SkyController.Day.LightIntensity = RainCloudsBrightness + 1.5f * currentTime / flashTime;
                SkyController.Clouds.Brightness = RainCloudsBrightness + 1.5f * currentTime / flashTime;
            }

            SkyController.Day.LightIntensity = inputIntensity;
            SkyController.Clouds.Brightness = cloudsBrightness;

            // Random.Range with ints excludes 100, so the values 0 to 50 (51 of 100) pick the near
            // thunder.
            var soundName = Random.Range(0, 100) <= 50 ? "thunder_near" : "thunder_far";
            yield return new WaitForSeconds(0.6f);
            GameManager.SoundManager.PlayAtmosphereFx(soundName, 0f, 1f, false);
        }
    }
}
