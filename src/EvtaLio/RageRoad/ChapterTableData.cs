/*
 * Row of the chapter table. Stage reads SceneName-independent data from it: Decorations are picked
 * uniformly, Bumps are picked through BumpProbabilities by matching index, and StagesFrom gives
 * the first stage. SetData builds the static Dic by Id.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class ChapterTableData : BaseTableData
    {
        public static Dictionary<int, ChapterTableData> Dic;
        public static List<ChapterTableData> Arr;

        public string SceneName;
        public string Icon;
        public string[] Decorations;
        public string[] Bumps;
        /// <summary>
        /// Stage indexes Bumps with the index it draws from this array, so Bumps needs at least as
        /// many entries.
        /// </summary>
        public double[] BumpProbabilities;
        public int StagesFrom;
        public int StagesTo;
        public int NextChapter;


        public override void SetData()
        {
            Dic = new Dictionary<int, ChapterTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
