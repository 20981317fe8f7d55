/*
 * Row type for the head avatar table, serving as an IAvatarPart whose Rid is its Id. SetData
 * refills the static Dic from the static Arr, keyed by Id. Two rows sharing an Id make
 * Dictionary.Add throw.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class AvatarHeadTableData : BaseTableData, IAvatarPart
    {
        public static Dictionary<int, AvatarHeadTableData> Dic;
        public static List<AvatarHeadTableData> Arr;


        public override void SetData()
        {
            // A fresh Dic on each call, so a reload leaves no stale rows behind.
            Dic = new Dictionary<int, AvatarHeadTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }

        public int Rid { get { return Id; } }

        public string Model { get; set; }

        public string Part { get; set; }

        public string Icon { get; set; }

        public HeroAvatarType Type { get; set; }
    }
}
