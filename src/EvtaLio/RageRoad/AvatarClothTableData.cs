/*
 * Row type for the cloth avatar table and an IAvatarPart, exposing its Id as Rid. SetData rebuilds
 * the static Dic from the static Arr, keyed by Id. A duplicate Id makes Dictionary.Add throw.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class AvatarClothTableData : BaseTableData, IAvatarPart
    {
        public static Dictionary<int, AvatarClothTableData> Dic;
        public static List<AvatarClothTableData> Arr;


        public override void SetData()
        {
            // Dic is replaced rather than cleared, so rows from an earlier load are dropped.
            Dic = new Dictionary<int, AvatarClothTableData>();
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
