/*
 * State machine shared by enemy soldiers and enemy cars. Setting State stamps the time and calls
 * OnStateChanged. StartFire moves a waiting, hiding or resting actor into PrepareFire when its gun
 * is Normal, and UpdatePrepareFire promotes it to Fire after GetPrepareTime seconds. Update runs
 * once per tick, updating the gun only in Fire and Hide and handing control to the subclass hooks
 * UpdateFire and UpdateHide.
 */
using System;
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public abstract class LogicActor
    {
        /// <summary>
        /// Shared across all actors; each constructor takes the next value, so uid is unique per
        /// created actor while ActorId repeats per table row.
        /// </summary>
        private static int IdIndex;

        public int ActorId { get; private set; }
        public int uid;
        public int Hp { get; protected set; }
        protected float _hpMax;
        protected float _stateStartTime;

        private ActorState _state;



        public LogicGun Gun;


        private float _startPrepareFire;
        private float _startWaitFire;
        private float _waitFireTime;

        /// <summary>
        /// Int Hp divided by float _hpMax gives a float ratio, e.g. 30 / 120 = 0.25.
        /// </summary>
        public float HpPercent
        {
            get
            {
                return Hp / _hpMax;
            }
        }
        public ActorState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Setting the current state again is ignored, so _stateStartTime keeps the
                // original entry time and OnStateChanged does not fire twice.
                if (_state != value)
                {
                    _state = value;
                    _stateStartTime = TimerSys.Instance.time;
                    OnStateChanged();
                }
            }
        }



        public LogicActor(int actorId)
        {
            uid = IdIndex++;
            ActorId = actorId;
        }




        /// <summary>
        /// Gives each actor a random 0–2 s delay before its first shot, so a group that enters
        /// FirstFire together does not open fire in unison.
        /// </summary>
        public void FirstFire()
        {
            State = ActorState.FirstFire;
            _startWaitFire = TimerSys.Instance.time;
            _waitFireTime = UnityEngine.Random.Range(0f, 2f);
        }

        public virtual void StartFire()
        {
            // Fire and PrepareFire are excluded, so calling this while already shooting does not
            // restart the prepare timer.
            if (State == ActorState.Hide || State == ActorState.EnemyWait || State == ActorState.Rest || State == ActorState.FirstFire)
            {
                if (Gun.State == GunState.Normal)
                {
                    State = ActorState.PrepareFire;
                    _startPrepareFire = TimerSys.Instance.time;
                }
            }
        }

        public void StopFire()
        {
            if (State == ActorState.Fire || State == ActorState.PrepareFire)
            {
                State = ActorState.Hide;
            }
        }

        /// <summary>
        /// States other than these four, such as EnemyWait, Rest or Dead, do nothing here. The gun
        /// is not updated during PrepareFire or FirstFire.
        /// </summary>
        public void Update()
        {
            switch (State)
            {
                case ActorState.PrepareFire:
                    UpdatePrepareFire();
                    break;
                case ActorState.Fire:
                    Gun.Update();
                    UpdateFire();
                    break;
                case ActorState.Hide:
                    Gun.Update();
                    UpdateHide();
                    break;
                case ActorState.FirstFire:
                    UpdateWaitFire();
                    break;
            }
        }

        protected virtual void UpdateFire()
        {
        }
        protected virtual void UpdateHide()
        {
        }


        private void UpdatePrepareFire()
        {
            // Strict comparison against the subclass delay: with a 0.5 s delay started at 10.0,
            // Fire begins on the first tick after 10.5. With the base 0 delay, it begins on the
            // next tick with any elapsed time.
            if (TimerSys.Instance.time - _startPrepareFire > GetPrepareTime())
            {
                State = ActorState.Fire;
            }
        }

        private void UpdateWaitFire()
        {
            // If StartFire is refused because the gun is not Normal, the state stays FirstFire, so
            // this branch runs again, and resends the event, on later ticks.
            if (TimerSys.Instance.time - _startWaitFire > _waitFireTime)
            {
                StartFire();
                EventSys.Instance.SendEvent(LogicEvent.EnemyStartShoot, this);
            }
        }

        protected virtual float GetPrepareTime()
        {
            return 0f;
        }

        /// <summary>
        /// Only forwards the reload scale to the gun; the actor keeps no difficulty state of its
        /// own.
        /// </summary>
        public void SetDifficuty(float gunReloadScale)
        {
            Gun.SetDifficuty(gunReloadScale);
        }

        public virtual void OnStateChanged()
        {
        }
    }
}
