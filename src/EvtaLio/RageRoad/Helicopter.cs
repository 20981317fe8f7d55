/*
 * An enemy helicopter that flies along PCreator's path, keeping pace with the player car and
 * hovering around the player's helicopter anchor. The pursue state only picks a new random
 * sideways offset every EntryTime seconds and raises the start-follow event the first time.
 * FixedUpdate does the moving: it advances the helicopter along the path at a speed blended toward
 * the player's and scaled by the z gap to the target. It runs no drop check and returns a random
 * gun each time one is requested.
 */
using UnityEngine;
using EvtaLio.Framework;
using PathCreation;

namespace EvtaLio.RageRoad
{
    public class Helicopter : EnemyCar
    {
        public AudioSource AudioMotor;

        private float _nowSpd;

        private float _stayTime;
        public float EntryTime;
        public float XRange;

        public override void Init()
        {
            base.Init();
            _nowSpd = Controller.InitSpeed;
            if (RecordMgr.Instance.SettingData.IsSound)
                AudioMotor.Play();
        }

        public override void SetInitPos(Vector3 birthPos, bool isLeft)
        {
            // No entry rotation, unlike other enemy cars.
            transform.position = birthPos;
        }

        protected override void EnterAiPursue()
        {
            base.EnterAiPursue();
            // Starts the timer that paces offset changes.
            _stayTime = TimerSys.Instance.time;
        }

        protected override void UpdateAiPursue()
        {
            if (TimerSys.Instance.time - _stayTime > EntryTime)
            {
                _stayTime = TimerSys.Instance.time;
                // The new offset lies along x anywhere in [-XRange, XRange].
                _targetDiff = Vector3.left * Random.Range(-XRange, XRange);
                if (!_startFire)
                {
                    _startFire = true;
                    EventSys.Instance.SendEvent(LogicEvent.EnemyCarStartFollow, this);
                }
            }
            FollowPath(true);
        }

        private void FixedUpdate()
        {
            if (_paused)
                return;
            if (Controller.BrokenType != CarBrokenType.None)
                return;
            if (PCreator.path.length > 0)
            {
                float d = PCreator.path.GetClosestDistanceAlongPath(transform.position);
                // Speed moves halfway toward the player's speed, then is scaled by the curve at
                // the z gap; for example, 10 and 20 give 15, and a curve value of 1.2 makes it 18.
                _nowSpd = Mathf.Lerp(_nowSpd, Target.Controller.NowSpeed(), 0.5f);
                var diffZ = GetTargetPos().z - transform.position.z;
                _nowSpd *= ((HelicController)Controller).DisToRSpeedCurve.Evaluate(diffZ);
                // Snaps to the point that far along the path; Stop holds the helicopter at the
                // path's end.
                d = d + Time.deltaTime * _nowSpd;
                Vector3 posNow = PCreator.path.GetPointAtDistance(d, EndOfPathInstruction.Stop);
                var posDiff = posNow - transform.position;
                transform.position = posNow;
                // Front gets this step's z movement, and Side gets the negated x position over 3;
                // for example, x = 3 gives -1.
                CarAnim.SetFloat("Front", posDiff.z);
                CarAnim.SetFloat("Side", -transform.position.x / 3f);
            }
        }

        protected override Vector3 GetTargetPos()
        {
            return Target.HelicPos.position + _targetDiff;
        }

        public override Gun GetCarGun()
        {
            var index = Random.Range(0, CarGuns.Count);
            return CarGuns[index];
        }

        public override void Broken(CarBrokenType type)
        {
            base.Broken(type);
            if (RecordMgr.Instance.SettingData.IsSound)
                AudioMotor.Stop();
        }
    }
}
