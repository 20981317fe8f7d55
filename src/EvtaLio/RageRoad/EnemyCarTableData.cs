/*
 * Row of the enemy car table. LogicEnemyCar copies Hp as both body and per-wheel hit points and
 * uses ShowHp to set IsShowHp. SetData keys the static Arr into the static Dic by Id.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class EnemyCarTableData : BaseTableData
    {
        public static Dictionary<int, EnemyCarTableData> Dic;
        public static List<EnemyCarTableData> Arr;

        public string[] Models;
        public int GunId;
        public int Hp;
        public bool ShowHp;

        public override void SetData()
        {
            Dic = new Dictionary<int, EnemyCarTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
