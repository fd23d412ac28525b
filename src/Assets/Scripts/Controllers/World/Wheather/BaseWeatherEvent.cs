/*
 * Base weather event that runs on a fraction-of-day clock: it fades in, holds, then fades out, and
 * passes the current strength to UpdateStateData for subclasses to apply. Initialize converts the
 * three phase lengths from in-game minutes into day fractions and fixes the end point.
 * ManualUpdate is fed the current day value; it starts the event on its first call inside the
 * window and stops it once after the window ends. Status tells the owner when the event is
 * finished.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class BaseWeatherEvent
    {
        public WeatherStatus Status;
        protected GameObject RainObject;
        protected MeshParticleEmitter RainDropsEmitter;
        protected ParticleRenderer RainParticleRenderer;

        protected GameManager GameManager;
        protected WorldController WorldController;
        protected TOD_Sky SkyController;

        protected float StartDayTime;
        protected float EndDayTime;
        protected float StartTime;
        protected float ProcessTime;
        protected float EndTime;

        /// <summary>
        /// Cloud settings for clear weather, the values that subclasses fade away from.
        /// </summary>
        protected const float DefaultCloudsBrightness = 1f;
        protected const float DefaultCloudsCoverage = 0.1f;
        protected const float DefaultCloudsOpacity = 0.2f;
        protected const float DefaultCloudsSize = 3f;

        public void Initialize(GameManager gameManager, float startDayTimeValue, int startInGameMinutes, int processInGameMinutes, int endInGameMinutes)
        {
            GameManager = gameManager;
            WorldController = gameManager.LevelManager.WorldController;
            SkyController = WorldController.WeatherManager.SkyController;

            RainDropsEmitter = WorldController.WeatherManager.RainDropsEmitter;
            RainParticleRenderer = WorldController.WeatherManager.RainParticleRenderer;
            RainObject = WorldController.WeatherManager.RainObject;


            StartDayTime = startDayTimeValue;
            // Minutes become fractions of a 1440-minute day. For example, 30 start minutes give
            // about 0.0208, and with 60 process and 30 end minutes EndDayTime lies about 0.0833
            // after StartDayTime.
            StartTime = startInGameMinutes / (24f * 60f);
            ProcessTime = processInGameMinutes / (24f * 60f);
            EndTime = endInGameMinutes / (24f * 60f);
            EndDayTime = StartDayTime + StartTime + ProcessTime + EndTime;
            Status = WeatherStatus.None;
        }

        public virtual void ManualUpdate(float dayTimeValue)
        {
            if (dayTimeValue < StartDayTime)
                return;

            // Past the window, StopEvent runs only once; later calls just return.
            if (dayTimeValue > EndDayTime)
            {
                if (Status != WeatherStatus.Stopped)
                    StopEvent();
                return;
            }

            if (Status == WeatherStatus.None)
                StartEvent();

            var power = GetPower(dayTimeValue);
            UpdateStateData(power);
        }

        /// <summary>
        /// Power rises linearly from 0 to 1 during the start phase, stays at 1, then falls back
        /// toward 0. Example with StartTime 0.02, ProcessTime 0.04 and EndTime 0.02: relTime 0.01
        /// gives 0.5, relTime 0.03 gives 1, and relTime 0.07 gives 1 - 0.01/0.02 = 0.5.
        /// </summary>
        protected float GetPower(float dayTimeValue)
        {
            var relTime = dayTimeValue - StartDayTime;

            //Starting
            if (relTime < StartTime)
                return relTime / StartTime;

            //Waiting
            if (relTime < StartTime + ProcessTime)
                return 1f;

            //Ending
            return 1f - (relTime - (StartTime + ProcessTime)) / EndTime;
        }

        protected virtual void UpdateStateData(float power)
        { }

        protected virtual void StartEvent()
        {
            Status = WeatherStatus.Starting;
        }

        protected virtual void StopEvent()
        {
            Status = WeatherStatus.Stopped;
        }
    }
}
