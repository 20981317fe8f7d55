/*
 * Bundles chapter and stage table data as a GameStateParameter.
 */
using EvtaLio.Framework;
using UnityEngine;
using PathCreation;


namespace EvtaLio.RageRoad
{
    public class FightStateParamter : GameStateParameter
    {
        public ChapterTableData ChapterInfo;
        public StageTableData StageInfo;
    }
}
