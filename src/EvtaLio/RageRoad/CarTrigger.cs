/*
 * Reports any trigger entry on this object as a GroundCollideWithCar event for its Car, without
 * checking what entered.
 */
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad {
	public class CarTrigger : MonoBehaviour {

                public Car Car;

                void OnTriggerEnter(Collider collider) {
                        EventSys.Instance.SendEvent(LogicEvent.GroundCollideWithCar, Car);
                }
        }
}
