/*
 * Routes game events by number. Handlers are registered under an enum value converted to an int,
 * and SendEvent calls every handler in that int's list, in registration order, with two untyped
 * arguments. Init must run before any other call, because it creates the map and publishes the
 * instance. With multi-thread mode on, register, unregister and send all take one shared lock, so
 * a send also blocks registration until its handlers return.
 */
using EvtaLio.Framework;
using System;
using System.Collections.Generic;
/// <summary>
/// 事件分发系统
/// </summary>

namespace EvtaLio.Framework
{
    public class EventSys : BaseSystem
    {
        public static EventSys Instance;

        private static readonly object _lock = new object();
        private bool _hasInit = false;
        private bool _isMultiThread = false;//是否启用线程安全模式 高耗损

        /// <summary>
        /// Maps an event's int value to its handlers; a list is made on first registration and is
        /// kept even after its last handler is removed.
        /// </summary>
        private Dictionary<int, List<GameEventHandler>> _maps;

        public delegate void GameEventHandler(object p1, object p2);

        public override void Init()
        {
            // Repeat calls do nothing, so the map and its registered handlers are not wiped.
            if (_hasInit) return;
            _hasInit = true;
            _maps = new Dictionary<int, List<GameEventHandler>>();
            Instance = this;

            _isMultiThread = false;
        }

        public void SetMultiThread(bool isMulti)
        {
            _isMultiThread = isMulti;
        }

        #region 事件方

        //注册
        public void AddHandler(Enum eventId, GameEventHandler eHandler)
        {
            if (_isMultiThread)
            {
                lock (_lock)
                {
                    InnerRegistEvent(eventId, eHandler);
                }
            }
            else
            {
                InnerRegistEvent(eventId, eHandler);
            }
        }

        private void InnerRegistEvent(Enum eventId, GameEventHandler eHandler)
        {
            // Members of different enum types that share a numeric value land on the same key,
            // e.g. value 3 of two enums reaches the same handlers.
            int intId = Convert.ToInt32(eventId);
            if (!_maps.ContainsKey(intId))
            {
                _maps[intId] = new List<GameEventHandler>();
            }

            // A delegate already in the list is skipped, so registering it twice still calls it
            // once per send; delegate equality compares target and method.
            if (!_maps[intId].Contains(eHandler))
            {
                _maps[intId].Add(eHandler);
            }
        }

        //反注册
        public void RemoveHandler(Enum eventId, GameEventHandler callBack)
        {
            if (_isMultiThread)
            {
                lock (_lock)
                {
                    InnerUnRegistEvent(eventId, callBack);
                }
            }
            else
            {
                InnerUnRegistEvent(eventId, callBack);
            }
        }

        private void InnerUnRegistEvent(Enum eventId, GameEventHandler callBack)
        {
            int intId = Convert.ToInt32(eventId);
            // Unknown ids and handlers that are not registered are ignored without error.
            if (!_maps.ContainsKey(intId))
            {
                return;
            }
            if (_maps[intId].Contains(callBack))
            {
                _maps[intId].Remove(callBack);
            }
        }
        #endregion

        //派发
        public void SendEvent(Enum eventId, object p1 = null, object p2 = null)
        {
            if (_isMultiThread)
            {
                lock (_lock)
                {
                    InnerSendEvent(eventId, p1, p2);
                }
            }
            else
            {
                InnerSendEvent(eventId, p1, p2);
            }
        }

        private void InnerSendEvent(Enum eventId, object p1, object p2)
        {
            int intId = Convert.ToInt32(eventId);
            if (!_maps.ContainsKey(intId))
            {
                return;
            }

            // Handlers run synchronously on the sender's thread, and an exception from one stops
            // the rest. A copy is walked, so a handler may add or remove handlers of this event.
            foreach (var callback in _maps[intId].ToArray())
            {
                callback(p1, p2);
            }
        }
    }
}
