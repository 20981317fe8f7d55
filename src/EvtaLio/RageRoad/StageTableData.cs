/*
 * Row of the stage table: name, shop, random and fixed enemy lists, rewards and a boss flag.
 * PlayerData looks up the starting stage here by a chapter's StagesFrom. SetData keys the static
 * Arr into the static Dic by Id.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class StageTableData : BaseTableData
    {
        public static Dictionary<int, StageTableData> Dic;
        public static List<StageTableData> Arr;

        public string Name;
        public string Shop;
        public int[] RandomEnemys;
        public int RandomEnemysCount;
        public int[] FixedEnemys;
        public int[] Rewards;
        public bool IsBoss;
        public int Reward;

        public override void SetData()
        {
            Dic = new Dictionary<int, StageTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
