using System.Collections.Generic;
using Assets.Scripts.Controllers.World.Base;
using UnityEngine;

namespace Assets.Scripts.Controllers.MainManagers.EventManager
{
    /// <summary>
    /// Менеджер игровых событий
    /// Список игровых событий: InGameEvents
    /// </summary>
    public class InGameEventManager : MonoBehaviour, IInitializable
    {
        /// <summary>
        /// Список игровых событий
        /// </summary>
        public List<InGameEventBase> Events;

        private void Update()
        {
            // Update does nothing until Init has created the list.
            if (Events == null)
                return;

            for (var i = 0; i < Events.Count; i++)
            {
                Events[i].ManualUpdate();
            }
        }

        /// <summary>
        /// Инициализация менеджера игровых событий
        /// </summary>
        /// <param name="gameManager">Менеджер игры</param>
        public void Init(GameManager gameManager)
        {
            // Init replaces the list, dropping any events added before it.
            Events = new List<InGameEventBase>();
        }

        /// <summary>
        /// Пуск игрового события
        /// </summary>
        /// <param name="inGameEvent">Игровое событие</param>
        public void StartEvent(InGameEvents inGameEvent)
        {
            for (var i = 0; i < Events.Count; i++)
            {
                var ievent = Events[i];
                // Every Disabled event of this type is started. Events already running are not
                // restarted.
                if (ievent.EventType == inGameEvent && ievent.EventState == EventState.Disabled)
                {
                    ievent.StartEvent();
                }
            }
        }

        /// <summary>
        /// Остановить все игровые события
        /// </summary>
        public void StopAllEvents()
        {
            // StartEvent and StopAllEvents require Init to have run first, since Events is null
            // before it.
            for (var i = 0; i < Events.Count; i++)
            {
                Events[i].StopEvent();
            }
        }
    }
}
