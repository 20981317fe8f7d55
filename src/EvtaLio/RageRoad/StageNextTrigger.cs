/*
 * Trigger on a segment that sends StageCreateNextGround when any collider enters, then turns its
 * own collider off until Reset turns it back on.
 */
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class StageNextTrigger : MonoBehaviour
    {

        void Start()
        {
        }

        void Update()
        {
        }

        void OnTriggerEnter(Collider other)
        {
            EventSys.Instance.SendEvent(LogicEvent.StageCreateNextGround);
            // One event per Reset, so a segment spawns only one new ground.
            GetComponent<Collider>().enabled = false;
        }

        public void Reset()
        {
            GetComponent<Collider>().enabled = true;
        }
    }
}
