using System;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.EventManager
{
    /// <summary>
    /// Игровое событие
    /// </summary>
    public class InGameEventBase
    {
        /// <summary>
        /// Время до старта события
        /// </summary>
        protected TimeSpan StartDurationTime;

        /// <summary>
        /// Длительность игрового событмя
        /// </summary>
        protected TimeSpan EventDurationTime;

        /// <summary>
        /// Интервал выполнения игрового события
        /// </summary>
        protected TimeSpan RepeatDurationTime;

        /// <summary>
        /// Таймер отсчета времени до старта игрового события
        /// </summary>
        protected float StartTimer;

        /// <summary>
        /// Таймер отсчета времени повторения игрового события
        /// </summary>
        protected float RepeatTimer;

        /// <summary>
        /// Таймер отсчета длительности игрового события
        /// </summary>
        protected float EventTimer;

        protected float StartTime;
        protected float RepeatTime;
        protected float EventTime;

        /// <summary>
        /// Subclasses must set both actions. ManualUpdate, StopEvent and the timer handlers invoke
        /// them without a null check.
        /// </summary>
        protected Action StartEventAction;
        protected Action StopEventAction;

        /// <summary>
        /// Конструктор игрового события
        /// </summary>
        /// <param name="startTime">Время до старта события</param>
        /// <param name="eventDuration">Длительность игрового событмя</param>
        /// <param name="repeatDuration">Интервал выполнения игрового события</param>
        public InGameEventBase(TimeSpan startTime, TimeSpan eventDuration, TimeSpan repeatDuration)
        {
            // The event must fit inside its repeat interval. Equal durations are allowed.
            if (eventDuration > repeatDuration)
            {
                throw new ArgumentException("eventEventDuration must be less than repeatDuration");
            }

            // A new event stays Disabled until StartEvent is called, and ManualUpdate keeps its
            // timers at zero meanwhile.
            EventState = EventState.Disabled;

            StartDurationTime = startTime;
            EventDurationTime = eventDuration;
            RepeatDurationTime = repeatDuration;

            InitTimers();
        }

        /// <summary>
        /// Тип игрового события
        /// </summary>
        public InGameEvents EventType { get; protected set; }

        /// <summary>
        /// Состояние игрового события
        /// </summary>
        public EventState EventState { get; protected set; }

        /// <summary>
        /// Пуск
        /// </summary>
        public virtual void StartEvent()
        {
            // A restart resets every timer, so the event waits the full start delay again.
            InitTimers();
            EventState = EventState.Starting;
        }

        /// <summary>
        /// Обновление состояние игрового события 
        /// </summary>
        public virtual void ManualUpdate()
        {
            // Timers advance by scaled frame time, so a zero time scale freezes the event.
            var dt = Time.deltaTime;
            switch (EventState)
            {
                case EventState.Starting:
                    // RepeatTimer does not run while Starting, so the repeat interval is counted
                    // from the moment the event enters InProgress.
                    StartTimer += dt;
                    if (StartTimer >= StartTime)
                    {
                        StartEventAction();
                        StartTimer = 0;

                        EventState = EventState.InProgress;
                    }
                    break;
                case EventState.InProgress:
                    RepeatTimer += dt;
                    EventTimer += dt;

                    // The end of the event is checked before the repeat. When both elapse in one
                    // frame, the stop action runs before the next start. Example: event 10 s and
                    // repeat 30 s means 10 s active, 20 s waiting, then again.
                    if (EventTimer >= EventTime)
                        EventTimerOnElapsed();

                    if (RepeatTimer >= RepeatTime)
                        RepeatTimerOnElapsed();

                    break;
                case EventState.Wait:
                    RepeatTimer += dt;
                    if (RepeatTimer >= RepeatTime)
                        RepeatTimerOnElapsed();
                    break;
                // While disabled, all timers are forced back to zero every frame.
                case EventState.Disabled:
                    StartTimer = 0;
                    EventTimer = 0;
                    RepeatTimer = 0;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Остановка
        /// </summary>
        public virtual void StopEvent()
        {
            // The stop action runs only from InProgress. In Wait it has already run, and in
            // Starting the start action never ran.
            if (EventState == EventState.InProgress)
                StopEventAction();

            EventState = EventState.Disabled;
        }

        /// <summary>
        /// Таймер повтора событий
        /// </summary>
        protected virtual void RepeatTimerOnElapsed()
        {
            RepeatTimer = 0;

            EventState = EventState.InProgress;
            StartEventAction();
        }

        /// <summary>
        /// Таймер отсчета элементов в событии
        /// </summary>
        protected virtual void EventTimerOnElapsed()
        {
            StopEventAction();

            EventState = EventState.Wait;
            EventTimer = 0;
        }

        /// <summary>
        /// Инициализация таймеров
        /// </summary>
        protected virtual void InitTimers()
        {
            StartTimer = 0;
            // Durations are converted to float seconds here, once per restart.
            StartTime = (float) StartDurationTime.TotalSeconds;
            EventTimer = 0;
            EventTime = (float) EventDurationTime.TotalSeconds;
            RepeatTimer = 0;
            RepeatTime = (float) RepeatDurationTime.TotalSeconds;
        }
    }
}
