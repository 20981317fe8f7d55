/*
 * A wheel that returns another wheel, RealWheel, from GetWheel instead of itself.
 */
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class SpecialWheel : Wheel
    {
        public Wheel RealWheel;
        public override Wheel GetWheel() => RealWheel;
    }
}
