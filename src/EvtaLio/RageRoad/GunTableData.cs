/*
 * Row of the enemy gun table: model, ammo, reload times, power, fire rate, accuracy range and the
 * BulletId it fires. SetData keys the static Arr into the static Dic by Id, and a duplicate Id
 * throws.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class GunTableData : BaseTableData
    {
        public static Dictionary<int, GunTableData> Dic;
        public static List<GunTableData> Arr;

        public string Model;
        public int Ammo;
        public double[] Reload;
        public int Power;
        public double Frequency;
        public double Accuracy;
        public double[] AccuracyMin;
        public int BulletId;


        public override void SetData()
        {
            Dic = new Dictionary<int, GunTableData>();
            foreach (var data in Arr)
            {
                Dic.Add(data.Id, data);
            }
        }
    }
}
