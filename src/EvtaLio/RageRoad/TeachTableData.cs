/*
 * Row of the teaching table linking a StageId to an array of enemies. SetData keys the static Arr
 * into the static Dic by Id, and a duplicate Id throws.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class TeachTableData : BaseTableData
    {
        public static Dictionary<int, TeachTableData> Dic;
        public static List<TeachTableData> Arr;

        public int StageId;
        public int[] TeachEnemys;

        public override void SetData()
        {
            Dic = new Dictionary<int, TeachTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
