/*
 * Saved stage progress: the current chapter and stage, attempt and trial counters, box progress
 * and whether the last stage was won.
 */
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class StageData : IRecordData
    {
        public static string RecordLabel = "StageData";

        public string Label
        {
            get { return RecordLabel; }
        }

        public int NowChapterId;
        public int NowStageId;

        //在当前关过了多少关了
        //-1 代表第一次是体验关
        public int NowStageFightCount;

        //当前关是否尝试过
        public bool IsNowStageTried;

        //代表剩余可以到下一轮的次数 用于假装破关
        public int LeftFreeTrialCount;

        public int StageBoxProgress;

        //上一关是不是赢了
        public bool IsLastStageWin;

        public StageData()
        {
            NowChapterId = ChapterTableData.Arr[0].Id;
            // A new record starts at the StagesFrom stage of the first chapter; that id must exist
            // in StageTableData, or the lookup throws.
            NowStageId = StageTableData.Dic[ChapterTableData.Arr[0].StagesFrom].Id;
            NowStageFightCount = -1;
            IsNowStageTried = false;
            LeftFreeTrialCount = 0;

            StageBoxProgress = 0;

            IsLastStageWin = false;
        }
    }
}
