/*
 * Row of the bullet table: model name, speed, explosion flag, pool size and missile flag. SetData
 * maps each row in the static Arr into the static Dic by Id, and a duplicate Id throws.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class BulletTableData : BaseTableData
    {
        public static Dictionary<int, BulletTableData> Dic;
        public static List<BulletTableData> Arr;

        public string Model;
        public double Speed;
        public bool Boom;
        public int PoolCount;
        public bool IsMissile;


        public override void SetData()
        {
            Dic = new Dictionary<int, BulletTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
