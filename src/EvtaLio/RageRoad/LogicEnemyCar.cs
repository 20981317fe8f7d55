/*
 * Enemy car with body hit points, four wheel hit point pools, and the shared fire cycle from
 * LogicActor. Any wheel or the body reaching zero marks the car Dead. Unlike LogicEnemy, its fire
 * loop sends only the bullet event.
 */
using System.Collections.Generic;
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class LogicEnemyCar : LogicActor
    {
        public int FollowPosIndex;
        public List<int> WheelHps;
        public bool IsShowHp { get; private set; }
        public int Queue;

        public LogicEnemyCar(int carId, int gunId) : base(carId)
        {
            Gun = new LogicGun(gunId);
            Hp = EnemyCarTableData.Dic[carId].Hp;
            _hpMax = Hp;
            IsShowHp = EnemyCarTableData.Dic[carId].ShowHp;
            State = ActorState.EnemyWait;
            // Four wheels, each starting at the car's full Hp, so _hpMax serves as every wheel's
            // maximum too.
            WheelHps = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                WheelHps.Add(Hp);
            }
        }

        public override void StartFire()
        {
            // A gun whose data Id is 0 never leaves the waiting state through this call.
            if (Gun.Data.Id == 0)
            {
                return;
            }
            base.StartFire();
        }

        protected override void UpdateFire()
        {
            if (Gun.Fire())
            {
                EventSys.Instance.SendEvent(LogicEvent.EnemyCarCreateBullet, this);
                if (Gun.State == GunState.Reload)
                {
                    State = ActorState.Hide;
                }
            }
        }

        protected override void UpdateHide()
        {
            if (Gun.State == GunState.Normal)
            {
                StartFire();
            }
        }

        public void BeHurt(int damage)
        {
            // Clamped at 0, with no helmet-like reprieve and no return value.
            Hp = UnityEngine.Mathf.Max(0, Hp - damage);
            if (Hp <= 0)
            {
                State = ActorState.Dead;
            }
        }

        public float WheelBeHurt(int damage, WheelType type)
        {
            // The WheelType value indexes the list, so it must be 0–3. Wheel hp is not clamped: at
            // 40 of 100, a hit of 60 gives −20, sets Dead, and returns −0.2.
            WheelHps[(int)type] -= damage;
            if (WheelHps[(int)type] <= 0)
            {
                State = ActorState.Dead;
            }
            return WheelHps[(int)type] / _hpMax;
        }
    }
}
