/*
 * Tracks whether the stage is a teach stage, its enemy id sequence and the current step. Init
 * enters step1, and each OnEnemyCarDied advances one step until finished.
 */
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class TeachData
    {
        public bool IsTeachStage { get; private set; }

        /// <summary>
        /// 教学序列敌人id
        /// </summary>
        public int[] TeachEnemys { get; private set; }

        /// <summary>
        /// 当前教学步骤
        /// </summary>
        public TeachStep NowStep { get; private set; }

        /// <summary>
        /// Defaults to a non-teach stage that is already finished; TeachEnemys stays null until
        /// Init.
        /// </summary>
        public TeachData()
        {
            IsTeachStage = false;
            NowStep = TeachStep.finished;
        }

        public void Init(int[] enemyIds)
        {
            IsTeachStage = true;
            TeachEnemys = enemyIds;

            NowStep = TeachStep.step1;
        }

        public void OnEnemyCarDied()
        {
            // Advances one enum value and clamps at finished, so calls after finished leave the
            // step unchanged; this depends on the steps being consecutive values ending at
            // finished.
            int newStep = Mathf.Min((int)NowStep + 1, (int)TeachStep.finished);
            if ((int)NowStep != newStep)
            {
                NowStep = (TeachStep)newStep;
            }
        }
    }
}
