/*
 * Pairs a physics WheelCollider with its visual Wheel, along with flags for drive, steering and
 * wheel position.
 */
using System;
using UnityEngine;

namespace EvtaLio.RageRoad {
        [Serializable]
        public class CarWheel {

                public WheelCollider WheelCollider;
                public Wheel Wheel;
                [Tooltip("是否驱动轴")]
                public bool motor;
                [Tooltip("是否转向轴")]
                public bool steering;
                public WheelType wType;
                public bool IsBroken { get; private set; }
                /// <summary>
                /// Disables the collider while broken, so a detached wheel stops touching the
                /// ground; CarController also skips it by IsBroken.
                /// </summary>
                public void SetBroken(bool isBroken) {
                        IsBroken = isBroken;
                        this.WheelCollider.enabled = !isBroken;
                }
        }
}
