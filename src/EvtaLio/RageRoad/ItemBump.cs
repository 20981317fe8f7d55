/*
 * A trigger that, when something on the Player layer enters it, schedules its linked item to
 * return to the pool after RecycleDelay seconds.
 */
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class ItemBump : MonoBehaviour
    {
        public Item BumpObj;
        public float RecycleDelay;

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.layer == (int)LayerType.Player)
            {
                BumpObj.RecycleAfter(RecycleDelay);
            }
        }
    }
}
