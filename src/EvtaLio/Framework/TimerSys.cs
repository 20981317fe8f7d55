/*
 * Runs a game clock that nested requests can pause and resume, drives named repeating timer events
 * from it, and plays temporary slow motion that follows an animation curve. Init registers
 * handlers on EventSys, so other code pauses, resumes, registers and removes timers, and starts
 * scaling by raising logic events rather than calling this class. Each SysUpdate measures the
 * frame delta, advances every event with both the pausable and the unpaused clock, drops finished
 * events, and then applies the scale curve. TimerEvent holds one schedule and fires its callbacks
 * whenever its chosen clock passes the next multiple of its delay.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.Framework
{
    public class TimerSys : BaseSystem
    {
        private static TimerSys _instance;
        private float _startTime;
        /// <summary>
        /// Total time spent in completed pauses, subtracted from Time.time to give the pausable
        /// clock.
        /// </summary>
        private float _pausedTime;
        private float _pauseStartTime;
        /// <summary>
        /// Nesting depth of pause requests; the clock stays frozen until every Pause has a matching
        /// Resume.
        /// </summary>
        private float _pauseCount;

        private float _deltaTime;
        private float _nowUpdateTime;

        private List<TimerEvent> _events;

        private AnimationCurve _scaleCurve;
        private float _scaleFullTime;
        private float _scaleStartTime;
        /// <summary>
        /// fixedDeltaTime captured when slow motion starts, so physics steps can be scaled from it
        /// and restored afterwards.
        /// </summary>
        private float _fixedDeltaTimeRecord;
        private bool _isScale;

        public static TimerSys Instance
        {
            get { return _instance; }
        }

        public float deltaTime
        {
            get { return _deltaTime; }
        }

        public override void Init()
        {
            _instance = this;
            ClearAll();
            EventSys.Instance.AddHandler(LogicEvent.TimerPause, Pause);
            EventSys.Instance.AddHandler(LogicEvent.TimerResume, Resume);
            EventSys.Instance.AddHandler(LogicEvent.RegistTimerEvent, RegistTimer);
            EventSys.Instance.AddHandler(LogicEvent.UnRegistTimerEvent, UnRegistTimer);
            EventSys.Instance.AddHandler(LogicEvent.TimerScale, ScaleTimer);
        }

        public bool isPausing
        {
            get { return _pauseCount > 0; }
        }

        private void Pause(object p1, object p2)
        {
            if (!isPausing)
            {
                // Only the outermost pause records its start, so nested pauses don't move the
                // freeze point.
                _pauseStartTime = Time.time;
            }

            _pauseCount++;
        }

        private void Resume(object p1, object p2)
        {
            _pauseCount--;
            if (_pauseCount == 0)
            {
                // Example: pause at 10, pause at 12, resume at 13 and resume at 15 take the count
                // 1, 2, 1, 0, and only the final resume adds 15 - 10 = 5 seconds.
                _pausedTime += Time.time - _pauseStartTime;
            }
        }

        public float time
        {
            get
            {
                if (isPausing)
                {
                    // While paused, the clock stays at the value it had when the outermost pause
                    // began. Example: start 0, 5 seconds already paused, Time.time 20 gives 15
                    // when not paused.
                    return _pauseStartTime - _startTime - _pausedTime;
                }
                else
                {
                    return Time.time - _startTime - _pausedTime;
                }    
            }
        }

        public float unPauseTime
        {
            get
            {
                // Ignores pauses but is still based on Time.time, so it slows down when timeScale
                // is reduced.
                return Time.time - _startTime;
            }
        }

        public override void SysUpdate()
        {
            base.SysUpdate();
            TUpdate();
            UpdateScale();
        }

        public void TUpdate(bool isFroce = false)
        {
            _deltaTime = Time.time - _nowUpdateTime;
            _nowUpdateTime = Time.time;

            // A forced update while paused lowers the paused total by one frame delta, so the
            // frozen clock moves forward by that frame. The gain is kept after resume, because
            // Resume adds the whole pause length to the reduced total.
            if (isFroce && isPausing)
            {
                _pausedTime -= deltaTime;
            }

            for (int i = 0; i < _events.Count; i++)
            {
                _events[i].Update(time, unPauseTime);;
            }
            
            // Finished events are removed in a separate pass, so every event gets its update
            // before the list shifts. The i-- revisits the slot that the next element moved into.
            for (int i = 0; i < _events.Count; i++)
            {
                if (_events[i].isEnd)
                {
                    _events.RemoveAt(i);
                    i--;
                }
            }
        }

        private void RegistTimer(object p1, object p2)
        {
            TimerEvent _event = p1 as TimerEvent;
            foreach (TimerEvent _eventTem in _events)
            {
                // Names must be unique; a second registration with the same name is refused and
                // logged, and the event is never started.
                if (_eventTem.name.Equals(_event.name))
                {
                    Debug.LogError("Name (" + _event.name + ") Key Exist In Timer");
                    return;
                }    
            }
            // Start fixes the event's base time on whichever clock it uses, so its delays count
            // from registration.
            _event.Start(time, unPauseTime);
            _events.Add(_event);
        }

        private void UnRegistTimer(object p1, object p2)
        {
            string _key = p1 as string;
            for (int i = 0; i < _events.Count; i++)
            {
                // Only the first match is removed, which is enough because registration rejects
                // duplicate names.
                if (_events[i].name == _key)
                {
                    _events.RemoveAt(i);
                    return;
                }
            }
        }

        private void ClearAll()
        {
            _events = new List<TimerEvent>();
            _startTime = Time.time;
            _pausedTime = 0;
            _pauseStartTime = 0;
            _pauseCount = 0;
        }

        private void ScaleTimer(object p1, object p2)
        {
            _scaleCurve = p1 as AnimationCurve;
            // The second argument must be a boxed float; an unboxing cast from any other type,
            // such as a boxed int, throws InvalidCastException.
            _scaleFullTime = (float) p2;
            // Unscaled time is used because Time.time itself slows down once timeScale changes.
            _scaleStartTime = Time.unscaledTime;
            // A request during a running one keeps the unscaled step that the first recorded.
            if (!_isScale)
            {
                _fixedDeltaTimeRecord = Time.fixedDeltaTime;
            }
            _isScale = true;
        }

        private void UpdateScale()
        {
            if (!_isScale)
            {
                return;
            }

            float _nowTime = Time.unscaledTime - _scaleStartTime;
            if (_nowTime >= _scaleFullTime)
            {
                Time.timeScale = 1;
                Time.fixedDeltaTime = _fixedDeltaTimeRecord;
                _isScale = false;
            }
            else
            {
                // The curve is sampled at progress 0..1. Example: full time 2 and 0.5 seconds
                // elapsed evaluate at 0.25; a value of 0.5 sets timeScale 0.5 and fixedDeltaTime
                // 0.02 * 0.5 = 0.01.
                float _rate = _scaleCurve.Evaluate(_nowTime / _scaleFullTime);
                Time.timeScale = _rate;
                Time.fixedDeltaTime = _fixedDeltaTimeRecord * _rate;
            }
        }
    }

    /// <summary>
    /// Holds a name, a delay, a repeat count, a tick callback with optional param, a completion
    /// callback, and whether pauses hold it back.
    /// </summary>
    public class TimerEvent
    {
        private float _repeatDelay;
        private float _repeatCount;
        private Action<float, int, object> _timeFunc;
        private Action<object> _completeFunc;
        private object _param;
        private float _startTime;
        private int _triggerCount;
        private string _name;
        private bool _isAffectByPause;

        public string name
        {
            get { return _name; }
        }

        public bool isEnd
        {
            // The trigger count starts at 1 and reaches repeatCount + 1 after the last firing.
            get { return _triggerCount > _repeatCount; }
        }

        public TimerEvent(string name, float repeatDelay, int repeatCount, Action<float, int, object> timeFunc, 
            Action<object> completeFunc, bool isAffectByPause = true, object param = null)
        {
            _name = name;
            // Counts below 1 are raised to 1, so every event fires at least once.
            _repeatCount = Mathf.Max(1, repeatCount);
            _repeatDelay = repeatDelay;
            _timeFunc = timeFunc;
            _completeFunc = completeFunc;
            _isAffectByPause = isAffectByPause;
            _param = param;
        }

        public void Start(float nowTime, float nowUnPauseTime)
        {
            // Events not affected by pause count from unPauseTime, so they keep running while the
            // game clock is frozen.
            _startTime = _isAffectByPause ? nowTime : nowUnPauseTime;
            _triggerCount = 1;
        }

        public void Update(float time, float unPauseTime)
        {
            float _nowTime = _isAffectByPause ? time : unPauseTime;
            if (!isEnd)
            {
                float _triggerTime = _triggerCount * _repeatDelay;
                float _passedTime = _nowTime - _startTime;
                // Fires at most once per Update, and only when elapsed time strictly exceeds the
                // next multiple. Example: delay 1 and repeat 3 fire just after 1, 2 and 3 seconds.
                // The third firing raises the count to 4, which calls the completion callback and
                // makes isEnd true.
                if (_passedTime > _triggerTime)
                {
                    if (_timeFunc != null)
                    {
                        _timeFunc(_passedTime, _triggerCount, _param);
                    }

                    _triggerCount++;

                    if (_completeFunc != null)
                    {
                        if (_triggerCount > _repeatCount)
                        {
                            _completeFunc(_param);
                        }
                    }
                }
            }
        }
    }
}
