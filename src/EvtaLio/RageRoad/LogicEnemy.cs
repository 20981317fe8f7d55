/*
 * Enemy soldier built from an EnemyActorTableData row: a random gun from its list, table hit
 * points, and an optional helmet. It loops Fire → Hide while the gun reloads → PrepareFire → Fire,
 * announcing bullets, empty clips and restarts through EventSys. BeHurt lets the helmet absorb one
 * killing blow.
 */
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class LogicEnemy : LogicActor
    {
        private bool hasHelmet;

        public LogicEnemy(EnemyActorTableData data) : base(data.Id)
        {
            // Random.Range with int bounds excludes the upper bound, so every GunIds index is
            // possible. GunIds must not be empty.
            int r = UnityEngine.Random.Range(0, data.GunIds.Length);

            Gun = new LogicGun(data.GunIds[r]);
            Hp = data.Hp;
            _hpMax = Hp;
            hasHelmet = data.HelmetModels.Length != 0;
            State = ActorState.EnemyWait;
        }

        protected override void UpdateFire()
        {
            // Each shot raises a bullet event. When that shot sends the gun into Reload, the
            // soldier hides and reports an empty clip.
            if (Gun.Fire())
            {
                EventSys.Instance.SendEvent(LogicEvent.EnemyCreateBullet, this);
                if (Gun.State == GunState.Reload)
                {
                    State = ActorState.Hide;
                    EventSys.Instance.SendEvent(LogicEvent.EnemyClipEmpty, this);
                }
            }
        }

        protected override void UpdateHide()
        {
            // Once the reload finishes, firing restarts through the normal prepare delay rather
            // than straight into Fire.
            if (Gun.State == GunState.Normal)
            {
                StartFire();
                EventSys.Instance.SendEvent(LogicEvent.EnemyStartShoot, this);
            }
        }

        public float BeHurt(int damage)
        {
            // Hp is clamped at 0. With a helmet, a killing blow leaves 1 Hp and removes the
            // helmet: at 30 Hp with a helmet, a hit of 50 gives 1 Hp, and the next hit kills.
            Hp = UnityEngine.Mathf.Max(0, Hp - damage);
            if (Hp <= 0)
            {
                if (hasHelmet)
                {
                    Hp = 1;
                    hasHelmet = false;
                    EventSys.Instance.SendEvent(LogicEvent.EnemyDropHelmet, this);
                }
                else
                {
                    State = ActorState.Dead;
                }
            }
            // Returns the remaining fraction, like HpPercent; after the helmet saves the soldier,
            // this is 1/_hpMax.
            return Hp / _hpMax;
        }

        protected override float GetPrepareTime()
        {
            // ActorId is the table row Id passed to the base constructor, so this lookup finds the
            // row the enemy was built from.
            return (float)EnemyActorTableData.Dic[ActorId].PrepareFireTime;
        }
    }
}
