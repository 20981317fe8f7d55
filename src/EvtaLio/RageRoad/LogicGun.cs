/*
 * Models a magazine gun driven by TimerSys time. Fire spends one round only when the gun is not
 * reloading, ammo remains and at least Data.Frequency has passed since the last shot. Emptying the
 * magazine starts a timed reload. Update must be called every tick so the reload can finish,
 * refill to Data.Ammo and return the gun to Normal.
 */
using System;
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public enum GunState
    {
        Normal,
        Reload,
    }

    public class LogicGun
    {
        public GunTableData Data;
        private float ReloadTimeCost;
        public GunState State;
        protected int _reloadedCount;
        /// <summary>
        /// Multiplier on the random reload duration; it is 1 until SetDifficuty changes it, and
        /// 0.5, for example, halves the duration.
        /// </summary>
        private float _gunReloadScale;

        public int AmmoLeft { get; protected set; }
        public float LastFireTime { get; protected set; }
        public float ReloadStartTime { get; protected set; }

        public int ReloadedCount
        {
            get { return _reloadedCount; }
        }

        public LogicGun(int gunId)
        {
            Data = GunTableData.Dic[gunId];
            AmmoLeft = Data.Ammo;
            State = GunState.Normal;
            _gunReloadScale = 1;
        }

        public void SetDifficuty(float gunReloadScale)
        {
            _gunReloadScale = gunReloadScale;
        }

        public bool Fire()
        {
            if (State == GunState.Reload)
                return false;
            if (AmmoLeft <= 0)
                return false;
            if (TimerSys.Instance.time - LastFireTime < Data.Frequency)
                return false;
            AmmoLeft--;
            LastFireTime = TimerSys.Instance.time;
            if (AmmoLeft == 0)
            {
                State = GunState.Reload;
                ReloadStartTime = TimerSys.Instance.time;
                // The duration is drawn between Data.Reload[0] and Data.Reload[1] and then scaled;
                // with [2, 4] and a scale of 0.5 it falls between 1 and 2 seconds.
                ReloadTimeCost = UnityEngine.Random.Range((float)Data.Reload[0], (float)Data.Reload[1]) * _gunReloadScale;
            }

            return true;
        }

        public virtual void Update()
        {
            if (State == GunState.Reload)
            {
                var delta = TimerSys.Instance.time - ReloadStartTime;
                // Progress is reported as rounds: with Ammo 10, a 2 second reload and 0.5 seconds
                // elapsed, floor(0.25 * 10) gives 2.
                var reloaded = Mathf.FloorToInt(delta / ReloadTimeCost * Data.Ammo);//子弹个数逐渐增加
                SetReloadedCount(reloaded);
                if (delta > ReloadTimeCost)
                {
                    State = GunState.Normal;
                    AmmoLeft = Data.Ammo;
                }
            }
        }

        protected virtual void SetReloadedCount(int count)
        {
            if (_reloadedCount != count)
            {
                _reloadedCount = count;
            }
        }

        /// <summary>
        /// An immediate reload refills at once. Otherwise a timed reload starts even if rounds are
        /// left, and AmmoLeft keeps its value until Update finishes the reload.
        /// </summary>
        public void Reload(bool immediately)
        {
            if (immediately)
            {
                State = GunState.Normal;
                AmmoLeft = Data.Ammo;
            }
            else
            {
                State = GunState.Reload;
                ReloadStartTime = TimerSys.Instance.time;
                ReloadTimeCost = UnityEngine.Random.Range((float)Data.Reload[0], (float)Data.Reload[1]) * _gunReloadScale;
            }
        }
    }
}
