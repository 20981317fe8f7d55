/*
 * The helicopter's controller. Fire does nothing, and Broken marks the controller broken, breaks
 * off its parts and throws each part with a random impulse.
 */
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class HelicController : CarController
    {
        public AnimationCurve DisToRSpeedCurve;

        public override void Fire()
        {

        }


        public override void Broken(CarBrokenType bType)
        {
            _brokenType = bType;
            _state = CarState.Broken;
            PartsBroken();
            foreach (var pt in Parts)
            {
                var force = GetRandomForce(2000, 4000);
                pt.AddForce(force, ForceMode.Impulse);
            }
        }

        private Vector3 GetRandomForce(float minVal, float maxVal)
        {
            // Each axis gets a size in [minVal, maxVal] and a random sign; with 2000 and 4000,
            // every component's magnitude lies between 2000 and 4000, never near zero.
            return new Vector3()
            {
                x = Random.Range(minVal, maxVal) * (Random.Range(-1f, 1f) < 0 ? -1 : 1),
                y = Random.Range(minVal, maxVal) * (Random.Range(-1f, 1f) < 0 ? -1 : 1),
                z = Random.Range(minVal, maxVal) * (Random.Range(-1f, 1f) < 0 ? -1 : 1)
            };
        }
    }
}
