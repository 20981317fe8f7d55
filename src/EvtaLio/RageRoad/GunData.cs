/*
 * Saved gun ownership record: the equipped gun id, the owned gun ids and a list of new gun ids
 * that starts empty. A new record equips the first PlayerGunTable row and counts it as owned.
 */
using System.Collections.Generic;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class GunData : IRecordData
    {
        public int NowGunId;
        public static string RecordLabel = "GunData";
        public List<int> GunIds;
        public List<int> NewGunIds;

        public string Label
        {
            get { return RecordLabel; }
        }

        public GunData()
        {
            NowGunId = PlayerGunTableData.Arr[0].Id;
            GunIds = new List<int>();
            NewGunIds = new List<int>();
            GunIds.Add(NowGunId);
        }
    }
}
