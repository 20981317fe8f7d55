/*
 * Holds one stage enemy table row and indexes every row in the static list by Id.
 */
using System.Collections.Generic;

namespace EvtaLio.RageRoad
{
    public class StageEnemyTableData : BaseTableData
    {
        public static Dictionary<int, StageEnemyTableData> Dic;
        public static List<StageEnemyTableData> Arr;

        public int CarId;
        public int Queue;
        public int SeatCount;
        public int[] EnemyId;


        public override void SetData()
        {
            Dic = new Dictionary<int, StageEnemyTableData>();
            foreach (var data in Arr)
            {
                // Arr must be filled before this runs; a repeated Id makes Add throw.
                Dic.Add(data.Id, data);
            }
        }
    }
}
