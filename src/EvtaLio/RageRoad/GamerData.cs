/*
 * Saved currency record under the GamerData label, holding gold and diamond counts that start at
 * zero in a new record.
 */
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class GamerData : IRecordData
    {
        public static string RecordLabel = "GamerData";

        public string Label
        {
            get { return RecordLabel; }
        }

        public int Golds;
        public int Diamonds;

        public GamerData()
        {
            Golds = 0;
            Diamonds = 0;
        }
    }
}
