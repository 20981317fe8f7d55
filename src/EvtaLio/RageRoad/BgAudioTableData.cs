/*
 * Row of the background audio table holding a resource Path. SetData indexes the static Arr into
 * the static Dic by Id, and a duplicate Id throws.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class BgAudioTableData : BaseTableData
    {
        public static Dictionary<int, BgAudioTableData> Dic;
        public static List<BgAudioTableData> Arr;

        public string Path;


        public override void SetData()
        {
            Dic = new Dictionary<int, BgAudioTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
