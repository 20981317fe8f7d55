/*
 * Row type for the trousers avatar table, also usable as an IAvatarPart, with Rid mirroring Id.
 * SetData builds the static Dic from the static Arr, keyed by Id. A repeated Id throws from
 * Dictionary.Add.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class AvatarTrousersTableData : BaseTableData, IAvatarPart
    {
        public static Dictionary<int, AvatarTrousersTableData> Dic;
        public static List<AvatarTrousersTableData> Arr;


        public override void SetData()
        {
            // Replacing Dic means calling SetData twice gives a clean table, not an Add failure.
            Dic = new Dictionary<int, AvatarTrousersTableData>();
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
