/*
 * An enemy car that drives through a list of trace points, then waits near the last one for a set
 * time, then switches to chasing the player car directly. The base class calls whichever method is
 * held in _nowStateAction on each update, and each Enter method swaps that delegate and sets
 * _aiState. GetTargetPos reads _aiState to choose between the current trace point and the player
 * car. SetTrace must run before the first pursue update, because every state except suicide reads
 * its target from _traceTargets.
 */
using EvtaLio.Framework;
using PathCreation;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class EnemyBomberCar : EnemyCar
    {
        private List<Transform> _traceTargets;
        private int _traceIndex;

        private float _stateStartTime;

        public Animator Anim;

        public override void Broken(CarBrokenType type)
        {
            base.Broken(type);
            Anim.SetTrigger("Normal");
        }

        /// <summary>
        /// 设定追踪点
        /// </summary>
        public void SetTrace(List<Transform> _trace)
        {
            // Copies into a fresh list so later changes to the caller's list do not alter this
            // car's route, and restarts at the first point.
            _traceTargets = new List<Transform>();
            _traceTargets.AddRange(_trace);
            _traceIndex = 0;
        }

        protected override void UpdateAiPursue()
        {
            var diff = GetTargetPos() - transform.position;
            var distance = diff.magnitude;
            // Once within follow distance of the current point, the car advances to the next point
            // and retargets the controller, or enters follow after the last point. For example,
            // with three points the index goes 0, 1, 2, and reaching point 2 starts follow.
            if (distance < GameUtil.GetConstantVal(ConstantId.FollowDistance))
            {
                if (NextTarget())
                {
                    Controller.SetTarget(_traceTargets[_traceIndex], Vector3.zero);
                }
                else
                {
                    EnterAiFollow();
                }
            }
            FollowPath(true);
            CheckDrop(distance);
        }

        protected void EnterAiFollow()
        {
            _aiState = EnemyAiState.Follow;
            Controller.Rb.drag = 0;
            _nowStateAction = UpdateAiFollow;
            // Marks when follow began, so UpdateAiFollow can time the wait before the suicide run.
            _stateStartTime = TimerSys.Instance.time;
        }

        protected void UpdateAiFollow()
        {
            var diff = GetTargetPos() - transform.position;
            var distance = diff.magnitude;
            FollowPath(true);
            CheckDrop(distance);

            var waitTime = GameUtil.GetConstantVal(ConstantId.BomberCarWaitTime);
            if (TimerSys.Instance.time - _stateStartTime > waitTime)
            {
                EnterAiSuicide();
            }
        }

        protected override Vector3 GetTargetPos()
        {
            // In suicide the car heads at the player car with no offset; otherwise it aims at the
            // current trace point, which stays at the last point during follow.
            if (_aiState == EnemyAiState.Suicide)
            {
                return Target.transform.position;
            }
            else
            {
                return _traceTargets[_traceIndex].position;
            }
        }
        private bool NextTarget()
        {
            // Advances only while a later point exists, so the index never passes Count - 1.
            if (_traceIndex < _traceTargets.Count - 1)
            {
                _traceIndex++;
                return true;
            }
            return false;
        }

        private void EnterAiSuicide()
        {
            _aiState = EnemyAiState.Suicide;
            _nowStateAction = UpdateAiSuicide;
            // Retargets the controller at the player car and plays the attack trigger on every
            // actor riding the car.
            Controller.SetTarget(Target.transform, Vector3.zero);
            foreach (var actor in Actors)
            {
                actor.Anim.SetTrigger("Att");
            }
        }

        private void UpdateAiSuicide()
        {
            var diff = Target.transform.position - transform.position;
            var distance = diff.magnitude;
            FollowPath(true);
            CheckDrop(distance);
        }

        public override void FillActor(Actor actor)
        {
            base.FillActor(actor);
            // Actors placed in a bomber start in Normal; EnterAiSuicide later switches them to
            // Att.
            actor.Anim.SetTrigger("Normal");
        }
    }
}
