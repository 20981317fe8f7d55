/*
 * Hero actor that starts with, and revives to, one hit point and fires a LogicPlayerGun. Each fire
 * update that lands a shot raises HeroCreateBullet. A shot that empties the clip also puts the
 * hero into Hide and raises HeroClipEmpty. Entering the Fire state sets a protection flag, and
 * fire updates clear it once HeroProtectTime has passed since that state began.
 */
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class LogicHero : LogicActor
    {
        private bool _isInProtected = false;

        public LogicHero(int actorId, int gunId)
            : base(actorId)
        {
            Gun = new LogicPlayerGun(gunId);
            Revival();
        }

        public void Revival()
        {
            Hp = 1;
            _hpMax = Hp;
            State = ActorState.Rest;
        }

        protected override void UpdateFire()
        {
            if (Gun.Fire())
            {
                EventSys.Instance.SendEvent(LogicEvent.HeroCreateBullet, this);
                if (Gun.State == GunState.Reload)
                {
                    State = ActorState.Hide;
                    EventSys.Instance.SendEvent(LogicEvent.HeroClipEmpty);
                }
            }
            if (_isInProtected &&
                TimerSys.Instance.time - _stateStartTime > GameUtil.GetConstantVal(ConstantId.HeroProtectTime))
            {
                _isInProtected = false;
            }
        }

        protected override void UpdateHide()
        {
        }

        public void BeHurt(int damage)
        {
            // Hp is clamped at 0: with Hp 1 and damage 3 it becomes 0, and the hero is Dead.
            Hp = Mathf.Max(0, Hp - damage);
            if (Hp <= 0)
            {
                State = ActorState.Dead;
            }
        }

        /// <summary>
        /// The new gun starts full with a reload scale of 1, so a scale set earlier through
        /// SetDifficuty does not carry over.
        /// </summary>
        public void ChangeGun(int gunId)
        {
            Gun = new LogicPlayerGun(gunId);
        }

        protected override float GetPrepareTime()
        {
            return GameUtil.GetConstantVal(ConstantId.PlayerAimTime);
        }

        public void FastReload()
        {
            Gun.Reload(true);
        }

        public bool IsInProtected()
        {
            return false;
        }

        public override void OnStateChanged()
        {
            _isInProtected = State == ActorState.Fire;
        }
    }
}
