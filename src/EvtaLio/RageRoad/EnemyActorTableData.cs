/*
 * Row of the enemy soldier table. LogicEnemy picks one of the GunIds at random, treats a non-empty
 * HelmetModels as one spare life, and reads PrepareFireTime as its pre-fire delay. SetData builds
 * the static Dic by Id.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class EnemyActorTableData : BaseTableData
    {
        public static Dictionary<int, EnemyActorTableData> Dic;
        public static List<EnemyActorTableData> Arr;

        public string[] Models;
        public int[] GunIds;
        public int Hp;
        public string[] HelmetModels;
        public double PrepareFireTime;//提前预警时间

        public override void SetData()
        {
            Dic = new Dictionary<int, EnemyActorTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
