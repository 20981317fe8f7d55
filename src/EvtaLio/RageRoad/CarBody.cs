/*
 * Holds a car body's hit-point fraction, its owning Car and the Destroyable flag that Bullet
 * checks before sending damage.
 */
using UnityEngine;
using EvtaLio.Framework;
using EvtaLio.Data;

namespace EvtaLio.RageRoad {
	public class CarBody : MonoBehaviour {

                public float hpPercent;
                public Car Car;
                public bool Destroyable;

                public void SetHpPercent(float p) {
                        hpPercent = p;
                }
        }
}
