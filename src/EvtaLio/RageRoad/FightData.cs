using System.Collections.Generic;
using UnityEngine;
using PathCreation;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    /// <summary>
    /// 当前战斗的全局数据
    /// </summary>
    public class FightData
    {
        public string Uid;

        /// <summary>
        /// 当前关卡所属章节
        /// </summary>
        public ChapterTableData ChapterInfo;

        /// <summary>
        /// 战斗阶段数据
        /// </summary>
        public Stage Stage;

        /// <summary>
        /// 当前关卡数据
        /// </summary>
        public StageTableData StageInfo { get; private set; }

        /// <summary>
        /// 教学的数据
        /// </summary>
        public TeachData TeachData;

        /// <summary>
        /// 冲锋车
        /// </summary>
        public PlayerCar HeroCar;

        /// <summary>
        /// 英雄
        /// </summary>
        public Hero Hero;

        /// <summary>
        /// 英雄数据逻辑
        /// </summary>
        public LogicHero logicHero;

        /// <summary>
        /// 敌人数据
        /// </summary>
        public EnemyData EData;

        /// <summary>
        /// 阻挡的两个车辆的阻挡点
        /// </summary>
        public Transform AimedTrans;

        /// <summary>
        /// 最后一次设置阻挡点的时间
        /// </summary>
        public float LastAimTime;

        /// <summary>
        /// 全局战斗结果记录
        /// </summary>
        public FightResult Result;

        /// <summary>
        /// 是否自动重生
        /// </summary>
        public bool IsAutoReset;

        /// <summary>
        /// 是否自动跳过恢复阶段
        /// </summary>
        public bool IsAutoSkip;

        /// <summary>
        /// 当前已经结算的击杀敌人数量
        /// </summary>
        public int KilledCount { get; private set; }

        /// <summary>
        /// 关卡结算的奖励数据
        /// </summary>
        public StageBoxRewardData BoxRewardData;

        /// <summary>
        /// Avatar宝箱的数据
        /// </summary>
        public List<AvatarBoxData> AvatarBoxes;

        public bool IsShowedSlowMotion;

        public FightData()
        {
            Uid = System.Guid.NewGuid().ToString();
            EData = new EnemyData();
            Result = FightResult.None;
            IsShowedSlowMotion = false;
            KilledCount = 0;
        }

        public void Reset()
        {
            Uid = System.Guid.NewGuid().ToString();
            EData.Reset();
            IsShowedSlowMotion = false;
            Result = FightResult.None;
            KilledCount = 0;
        }

        /// <summary>
        /// 根据上次剩余敌人数量设置击杀数量
        /// </summary>
        /// <param name="kCount"></param>
        public void SetKilledCount(int kCount)
        {
            KilledCount = kCount;
        }

        /// <summary>
        /// 设置当前关卡数据
        /// </summary>
        /// <param name="data"></param>
        public void SetStageInfo(StageTableData data)
        {
            StageInfo = data;

            TeachData = new TeachData();
            foreach (var teach in TeachTableData.Arr)
            {
                if (teach.StageId == data.Id)
                {
                    TeachData.Init(teach.TeachEnemys);
                    break;
                }
            }
        }

        //计算关卡奖励
        public void CalStageReward()
        {
            StageInfo.Reward = Random.Range(StageInfo.Rewards[0], StageInfo.Rewards[1]);
        }

    }
}
