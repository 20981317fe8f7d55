/*
 * Row of the text table holding a string Value. SetData keys the static Arr into the static Dic by
 * Id, and a duplicate Id throws.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class TextTableData : BaseTableData
    {
        public static Dictionary<int, TextTableData> Dic;
        public static List<TextTableData> Arr;

        public string Value;

        public override void SetData()
        {
            Dic = new Dictionary<int, TextTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
