/*
 * Decides when and which enemy id is spawned during a fight. ReStart builds a shuffled id sequence
 * from the stage, or a separate teach sequence, and GetNextEnemyInTime is then polled to hand out
 * ids one at a time after a fixed spacing. It caps living enemies per queue, parking extra ids in
 * that queue's wait list. OnEnemyDied frees a slot and releases a waiting id, while AddKilled
 * counts kills for IsAllEnemyDied and switches from the teach sequence to the normal one once the
 * teach enemies are all killed. ReStart must run first, because it creates the queue dictionary
 * and the id arrays.
 */
using System.Collections.Generic;
using UnityEngine;
using EvtaLio.Framework;
using DG.Tweening;

namespace EvtaLio.RageRoad
{
    /// <summary>
    /// Per-queue counter of living enemies against a cap, with ids waiting for a slot to free up.
    /// </summary>
    public class EnemyQueueData
    {
        public int MaxExistCount { get; private set; }

        public int ExistCount;

        public Queue<int> WaitQueue;

        /// <summary>
        /// Uses &gt;=, so a cap of 0 keeps the queue permanently full.
        /// </summary>
        public bool IsFull { get { return ExistCount >= MaxExistCount; } }

        public EnemyQueueData(int maxCount)
        {
            MaxExistCount = maxCount;
            ExistCount = 0;
            WaitQueue = new Queue<int>();
        }
    }

    public class EnemyMgr
    {
        public int NowCreateIndex { get; private set; }
        public float LastCreateEnemyTime;

        public bool Started { get; private set; }

        /// <summary>
        /// 当前是否是教学关卡
        /// </summary>
        public bool IsInTeach { get; private set; }

        /// <summary>
        /// 已经结算的击杀的敌人数量
        /// </summary>
        public int KilledCount { get; private set; }

        private Dictionary<int, EnemyQueueData> _enemys;

        private int[] _enemyIds;

        private int[] _teachEnemyIds;

        /// <summary>
        /// 重置关卡随机生成的敌人序列
        /// </summary>
        /// <param name="fData"></param>
        public void ReStart(FightData fData)
        {
            Started = true;
            Reset();

            ResetEnemys(fData);

            // Back-dates the last spawn so the first one is allowed 1 time unit after restart; for
            // example, at time 10 with a delta of 3 this stores 8, and the first spawn comes at
            // 11.
            LastCreateEnemyTime = TimerSys.Instance.time + 1 - GameUtil.GetConstantVal(ConstantId.CarCreateDelta);
        }

        /// <summary>
        /// 根据当前关卡数据重置要生成的敌人序列id
        /// </summary>
        public void ResetEnemys(FightData fData)
        {
            List<int> eIds = new List<int>();
            eIds.AddRange(fData.StageInfo.FixedEnemys);
            for (int i = 0; i < fData.StageInfo.RandomEnemysCount; i++)
            {
                // Picks with replacement, so the same random id can appear several times.
                int rIndex = Random.Range(0, fData.StageInfo.RandomEnemys.Length);
                eIds.Add(fData.StageInfo.RandomEnemys[rIndex]);
            }

            // Shuffling mixes the fixed ids in with the random ones instead of always spawning
            // them first.
            eIds = MathUtils.RandomSort(eIds);

            _enemyIds = eIds.ToArray();

            //如果是教学关卡，则从教学数据里获取生成敌人的逻辑
            List<int> tIds = new List<int>();
            IsInTeach = false;
            if (fData.TeachData.IsTeachStage)
            {
                tIds.AddRange(fData.TeachData.TeachEnemys);
                IsInTeach = true;
            }

            _teachEnemyIds = tIds.ToArray();
        }

        /// <summary>
        /// 结束本局游戏时，停止继续生成下一个敌人
        /// </summary>
        public void Stop()
        {
            Started = false;
        }

        /// <summary>
        /// 某个序列的敌人被击杀，返回可以生成的敌人
        /// </summary>
        /// <param name="queue"></param>
        public int OnEnemyDied(int queue, FightData data)
        {
            // The freed slot is taken again at once by the waiting id, so the count is restored
            // and the spawn timer restarts.
            _enemys[queue].ExistCount--;
            if (_enemys[queue].WaitQueue.Count > 0)
            {
                _enemys[queue].ExistCount++;
                LastCreateEnemyTime = TimerSys.Instance.time;

                return _enemys[queue].WaitQueue.Dequeue();
            }

            foreach (var eQueue in _enemys)
            {
                if (eQueue.Value.ExistCount > 0)
                {
                    return -1;
                }
            }

            // With no enemy alive in any queue, a value of -1 lets the spacing check pass as soon
            // as time + 1 reaches CarCreateDelta.
            LastCreateEnemyTime = -1;
            return -1;
        }

        /// <summary>
        /// 根据时间可以生成下一个敌人则返回敌人id
        /// </summary>
        public int GetNextEnemyInTime(FightData data)
        {
            if (!Started)
            {
                return -1;
            }

            if (TimerSys.Instance.time - LastCreateEnemyTime < GameUtil.GetConstantVal(ConstantId.CarCreateDelta))
            {
                return -1;
            }

            if (NowCreateIndex >= GetEnemyIds().Length)
            {
                return -1;
            }

            // The index advances even when the id is then parked, so a parked id comes back only
            // through OnEnemyDied, never from the sequence again.
            int eId = GetEnemyIds()[NowCreateIndex++];

            int qIndex = StageEnemyTableData.Dic[eId].Queue;
            //如果正在教学序列
            if (IsInTeach)
            {
                // In the teach sequence each queue allows only one living enemy, regardless of its
                // normal cap.
                if (_enemys[qIndex].ExistCount >= 1)
                {
                    _enemys[qIndex].WaitQueue.Enqueue(eId);
                    return -1;
                }
            }

            if (_enemys[qIndex].IsFull)
            {
                _enemys[qIndex].WaitQueue.Enqueue(eId);
                return -1;
            }

            _enemys[qIndex].ExistCount++;
            LastCreateEnemyTime = TimerSys.Instance.time;

            return eId;
        }

        /// <summary>
        /// Leaves IsInTeach and both id arrays untouched, so AddKilled can use it to restart the
        /// counters for the normal sequence.
        /// </summary>
        private void Reset()
        {
            LastCreateEnemyTime = 0f;
            NowCreateIndex = 0;
            KilledCount = 0;
            _enemys = new Dictionary<int, EnemyQueueData>();
            // Only these three queues exist; a table Queue value outside them makes the dictionary
            // lookups throw KeyNotFoundException.
            _enemys.Add((int)EnemyQueue.Normal, new EnemyQueueData(GameUtil.GetConstantInt(ConstantId.NormalEnemyCount)));
            _enemys.Add((int)EnemyQueue.Bomber, new EnemyQueueData(GameUtil.GetConstantInt(ConstantId.BomberEnemyCount)));
            _enemys.Add((int)EnemyQueue.Helicopter, new EnemyQueueData(GameUtil.GetConstantInt(ConstantId.PlaneEnemyCount)));
        }

        /// <summary>
        /// 是否已经全部敌人被杀死
        /// </summary>
        /// <returns></returns>
        public bool IsAllEnemyDied()
        {
            //教学序列不进入结算
            if (IsInTeach)
            {
                return false;
            }

            // Compares against the normal sequence length, so an empty sequence counts as cleared
            // straight away.
            return KilledCount >= _enemyIds.Length;
        }

        public void AddKilled()
        {
            KilledCount++;

            //如果已经击杀完所有教学关卡，则重置回普通模式
            if (IsInTeach && KilledCount >= _teachEnemyIds.Length)
            {
                Reset();
                IsInTeach = false;
            }
        }

        private int[] GetEnemyIds()
        {
            if (IsInTeach)
            {
                return _teachEnemyIds;
            }
            return _enemyIds;
        }
    }
}
