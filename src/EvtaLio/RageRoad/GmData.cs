/*
 * Saved debug record with two switches that turn off enemy or hero bullets; both default to false.
 */
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class GmData : IRecordData
    {
        public string Label
        {
            get { return RecordLabel; }
        }
        public static string RecordLabel = "GmData";

        public bool DisableEnemyBullet;
        public bool DisableHeroBullet;
    }
}
