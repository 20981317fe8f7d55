/*
 * Car wheel view that passes a remaining-health fraction to its Animator's "Percent" float and
 * fires the "Normal" trigger on Reset.
 */
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class Wheel : MonoBehaviour
    {
        public WheelType WheelType;
        public Car Car;
        public bool Destroyable;
        public Animator Anim;
        public Collider Collider;
        public Rigidbody Rigidbody;

        public void Behurt(float hpLeftPercent)
        {
            // Expects a fraction like WheelBeHurt's result. Unlike Reset, this does not check that
            // Anim is assigned.
            Anim.SetFloat("Percent", hpLeftPercent);
        }

        public void Reset()
        {
            if (Anim)
                Anim.SetTrigger("Normal");
        }

        /// <summary>
        /// Virtual and returns this, so a subclass can resolve to another Wheel.
        /// </summary>
        public virtual Wheel GetWheel()
        {
            return this;
        }
    }
}
