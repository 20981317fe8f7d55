/*
 * Row of the player shop gun table: name, linked GunId, price, icon, stats and an ad flag.
 * PlayerData uses Arr[0] as the starting gun. SetData keys the static Arr into the static Dic by
 * Id, and a duplicate Id throws.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class PlayerGunTableData : BaseTableData
    {
        public static Dictionary<int, PlayerGunTableData> Dic;
        public static List<PlayerGunTableData> Arr;

        public string Name;
        public int GunId;
        public int Price;
        public string Icon;
        public int Ammo;
        public int Reload;
        public int Power;
        public bool Ad;

        public override void SetData()
        {
            Dic = new Dictionary<int, PlayerGunTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
