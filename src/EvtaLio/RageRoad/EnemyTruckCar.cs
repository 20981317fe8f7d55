/*
 * An enemy car that weaves side to side while pursuing. Its target is the player's position plus
 * the usual offset, shifted along x by a ping-pong value that each GetTargetPos call advances.
 */
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class EnemyTruckCar : EnemyCar
    {
        private int _delta;
        [Tooltip("呈S行进时，左右摇摆的范围")]
        public float SRange;
        [Tooltip("呈S行进时，左右摇摆的周期")]
        public float SFullFrames;

        protected override Vector3 GetTargetPos()
        {
            // For example, with SFullFrames 60 and SRange 2, a count of 30 gives 0.5 and offset 0,
            // and a count of 60 gives 2 units to the left.
            float PPvalue = Mathf.PingPong(++_delta, SFullFrames);
            var realSRange = Mathf.Lerp(-SRange, SRange, PPvalue / SFullFrames);
            return Target.transform.position + _targetDiff + realSRange * Vector3.left;
        }
    }
}
