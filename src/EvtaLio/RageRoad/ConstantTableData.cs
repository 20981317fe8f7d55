/*
 * Row of the constants table: a label, a numeric Value and a description. SetData keys the static
 * Arr into the static Dic by Id, and a duplicate Id throws.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class ConstantTableData : BaseTableData
    {
        public static Dictionary<int, ConstantTableData> Dic;
        public static List<ConstantTableData> Arr;

        public string Label;
        public double Value;
        public string Des;


        public override void SetData()
        {
            Dic = new Dictionary<int, ConstantTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
