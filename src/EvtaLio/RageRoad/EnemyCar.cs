/*
 * A base enemy car that chases a player car at a fixed offset, driven by a delegate-based AI state
 * machine. CustomUpdate runs the method held in _nowStateAction once Inited is set. Init fires the
 * controller and enters pursue, so SetTarget must be called first, because EnterAiPursue and
 * GetTargetPos read Target. Subclasses override GetTargetPos and the pursue methods to change
 * where and how the car drives. CheckDrop reports cars that fall too low, fly too high or are left
 * too far behind.
 */
using System.Runtime.CompilerServices;
using EvtaLio.Framework;
using PathCreation;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class EnemyCar : Car
    {
        protected PlayerCar Target;
        protected Vector3 _targetDiff;
        protected EnemyAiState _aiState;

        public Animator CarAnim;
        public Transform HpBarPos;

        protected System.Action _nowStateAction;
        /// <summary>
        /// True for any breakage except by an actor; Broken plays the breaking sound only in that
        /// case.
        /// </summary>
        public bool IsShowBomb => Controller.BrokenType != CarBrokenType.Actor;

        public AudioSource AudioBroken;

        protected bool _startFire = false;

        public List<Gun> CarGuns;

        public override void Init()
        {
            base.Init();
            Controller.Fire();
            EnterAiPursue();
        }

        protected override Vector3 GetTargetPos()
        {
            return Target.transform.position + _targetDiff;
        }

        protected override void CustomUpdate()
        {
            if (!Inited)
                return;
            _nowStateAction?.Invoke();
        }

        protected virtual void EnterAiPursue()
        {
            Controller.SetTarget(Target.transform, _targetDiff);
            _aiState = EnemyAiState.Pursue;
            // Clears the fire flag so the start-follow event can be sent again after pursue is
            // re-entered.
            _startFire = false;
            CheckPath();
            _nowStateAction = UpdateAiPursue;
        }

        protected virtual void UpdateAiPursue()
        {
            var diff = GetTargetPos() - transform.position;
            var distance = diff.magnitude;
            // The start-follow event goes out once per pursue state, the first time the car comes
            // within fire range of its target point.
            if (distance < GameUtil.GetConstantVal(ConstantId.EnemyStartFireRange) && !_startFire)
            {
                _startFire = true;
                EventSys.Instance.SendEvent(LogicEvent.EnemyCarStartFollow, this);
            }
            FollowPath(true);
            CheckDrop(distance);
        }

        public void SetTarget(PlayerCar car, Vector3 diff)
        {
            Target = car;
            _targetDiff = diff;
        }

        protected void CheckDrop(float distance)
        {
            // Leaving the height band, below the drop height or above the fly height, and falling
            // farther than the destroy distance behind the target both raise the same
            // ground-collide event.
            if (transform.position.y < GameUtil.GetConstantVal(ConstantId.DropDistance) ||
                transform.position.y > GameUtil.GetConstantVal(ConstantId.FlyDistance))
            {
                EventSys.Instance.SendEvent(LogicEvent.GroundCollideWithCar, this);
            }
            if (distance > GameUtil.GetConstantVal(ConstantId.DestroyDistance))
            {
                EventSys.Instance.SendEvent(LogicEvent.GroundCollideWithCar, this);
            }
        }

        public void BeHurt()
        {
            // CarAnim is optional; cars without one skip the hurt animation.
            if (CarAnim != null)
                CarAnim.SetTrigger("BeHurt");
        }


        public override void Broken(CarBrokenType type)
        {
            base.Broken(type);
            if (RecordMgr.Instance.SettingData.IsSound &&
                AudioBroken != null &&
                IsShowBomb)
                AudioBroken.Play();
        }

        public virtual void SetInitPos(Vector3 birthPos, bool isLeft)
        {
            transform.position = birthPos;
            // Left-spawned cars are turned +45 degrees about the up axis, and right-spawned ones
            // -45 degrees.
            transform.localEulerAngles = isLeft? new Vector3(0, 45, 0) : new Vector3(0, -45, 0);
        }

        public virtual Gun GetCarGun()
        {
            // Base cars always use their first gun, so CarGuns needs at least one entry.
            return CarGuns[0];
        }
    }
}
