/*
 * The player's car. It follows a path toward a target position that arrives through the
 * PlayerCarResetTarget event. It exposes the anchors enemies use: follow points, left and right
 * bomber trace routes, the helicopter anchor and the missile aim point. CustomStart registers the
 * event handler and the controller's stop callback, and CustomDestroy removes the handler.
 */
using EvtaLio.Framework;
using PathCreation;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class PlayerCar : Car
    {
        public List<Transform> FollowPos;

        public List<Transform> BomberTraceLeft;
        public List<Transform> BomberTraceRight;

        public Transform HelicPos;

        public Transform MissileAimedPos;

        private Vector3 _targetPos;

        protected override void CustomStart()
        {
            if (EventSys.Instance != null)
            {
                EventSys.Instance.AddHandler(LogicEvent.PlayerCarResetTarget, OnResetTarget);
            }
            Controller.OnStoped = OnStoped;
        }
        protected override void CustomDestroy()
        {
            base.CustomDestroy();
            if (EventSys.Instance != null)
            {
                EventSys.Instance.RemoveHandler(LogicEvent.PlayerCarResetTarget, OnResetTarget);
            }
        }

        private void OnResetTarget(System.Object p1, System.Object p2)
        {
            // The event's first argument must be a Vector3; the controller gets it, and the path
            // is rebuilt toward it.
            _targetPos = (Vector3)p1;
            Controller.SetTargetPos(_targetPos);
            CheckPath();
        }

        protected override Vector3 GetTargetPos()
        {
            return _targetPos;
        }

        protected override void CustomUpdate()
        {
            // Nothing moves until Init has set Inited.
            if (!Inited)
                return;
            base.CustomUpdate();
            FollowPath(false);
        }

        public void StartEngine()
        {
            Controller.Fire();
        }

        private void OnStoped()
        {
            // Relays the controller's stop as a HeroCarStopped event.
            EventSys.Instance.SendEvent(LogicEvent.HeroCarStopped);
        }

        public Transform GetAimedPos(bool isMissile)
        {
            // Missiles aim at their own point, and other shots aim at the first entry of AimedPos.
            if (isMissile)
            {
                return MissileAimedPos;
            }
            else
            {
                return AimedPos[0];
            }
            
        }
    }

}
