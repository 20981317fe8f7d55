/*
 * A bullet that flies along a Bezier path instead of a straight line. InitMissile stores the
 * target, the path creator and the fire destination. Fire then builds a path from the launch
 * position through the destination to a point 20 units beyond it. Each physics step, FixedUpdate
 * moves the missile farther along that path and turns it to face along it. A hit on the player car
 * or a player bullet sends an event and recycles both the missile and its path creator, so
 * InitMissile must run before Fire.
 */
using System.Collections.Generic;
using UnityEngine;
using EvtaLio.Framework;
using PathCreation;

namespace EvtaLio.RageRoad
{
    public class Missile : Bullet
    {
        public PathCreator PathCreator;
        Transform Target;
        public Transform AimedPos;

        Vector3 _destPos;
        Vector3 _startPos;
        public void InitMissile(Transform target, PathCreator pCreator, int gunIndex, Vector3 fireDest)
        {
            Target = target;
            PathCreator = pCreator;
            _destPos = fireDest;
            InitEvent();
        }

        void Update()
        {

        }

        private void FixedUpdate()
        {
            if (_paused)
                return;
            if (IsFlying)
            {
                var d = PathCreator.path.GetClosestDistanceAlongPath(transform.position);
                // Takes the current distance along the path and adds speed over 50 per step; for
                // example, MoveSpeed 100 at a 0.02 s step moves 0.04 units.
                d += Time.fixedDeltaTime * MoveSpeed / 50f;
                var posNow = PathCreator.path.GetPointAtDistance(d, EndOfPathInstruction.Stop);
                var rotNow = PathCreator.path.GetDirectionAtDistance(d, EndOfPathInstruction.Stop);
                // A NaN point leaves the missile in place for this step.
                if (float.IsNaN(posNow.x))
                {
                    return;
                }
                transform.position = posNow;
                transform.LookAt(transform.position + rotNow);
            }
        }

        protected void CheckPath()
        {
            var wayPoints = new List<Vector3>();
            // Anchors are the start, the destination, and a point 20 units forward of the
            // destination.
            wayPoints.Add(_startPos);
            wayPoints.Add(_destPos);
            var farPos = _destPos + Vector3.forward * 20;
            wayPoints.Add(farPos);
            var distance = Vector3.Distance(_startPos, _destPos);
            var dir = (_destPos - _startPos).normalized;
            BezierPath bezierPath = new BezierPath(wayPoints, false, PathSpace.xyz);
            bezierPath.ControlPointMode = BezierPath.ControlMode.Aligned;
            // With three anchors the path's points are anchors at 0, 3 and 6 with controls
            // between. Point 1 pushes the start tangent forward by 30% of the start-to-destination
            // distance, point 2 brings the arrival in along that line, and points 4 and 5 keep the
            // last stretch pointing forward.
            bezierPath.SetPoint(1, _startPos + Vector3.forward * distance * 0.3f);
            bezierPath.SetPoint(2, _destPos - dir * distance * 0.3f);
            bezierPath.SetPoint(4, _destPos + Vector3.forward);
            bezierPath.SetPoint(5, farPos - Vector3.forward);
            PathCreator.bezierPath = bezierPath;
        }

        public override void Fire(Vector3 mDir, float spd, int layer, Vector3 startPos, int power)
        {
            MoveSpeed = spd;
            transform.position = startPos;
            Damage = power;
            Collider.enabled = true;
            FireTime = TimerSys.Instance.time;
            IsFlying = true;
            IsFire = true;
            Trail.Clear();
            // The launch position becomes the curve's start, so it must be set before CheckPath
            // runs.
            _startPos = transform.position;
            CheckPath();
        }

        protected override void Collide(GameObject obj, Vector3 pos)
        {
            if (obj.layer == (int)LayerType.Player)
            {
                EventSys.Instance.SendEvent(LogicEvent.MissileCollidePlayerCar, this);
                RecycleSelf();
            }
            else if (obj.layer == (int)LayerType.PlayerBullet)
            {
                EventSys.Instance.SendEvent(LogicEvent.MissileCollidePlayerBullet, this);
                RecycleSelf();
            }
        }

        public void DestroySelf()
        {
            RecycleSelf();
        }

        protected override void RecycleSelf()
        {
            base.RecycleSelf();
            // The path creator is pooled separately and goes back with the missile that used it.
            PoolSys.Instance.Recycling("Prefabs/Items/PathCreator", PathCreator.gameObject);
        }

    }
}
