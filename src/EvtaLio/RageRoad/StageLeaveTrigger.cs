/*
 * Trigger at a segment's exit: the first collider to enter sends StageLeaveGround with its ground,
 * then the trigger disables itself until StageGround.Reset re-enables it.
 */
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class StageLeaveTrigger : MonoBehaviour
    {
        public StageGround ground;

        void Start()
        {
        }

        void Update()
        {
        }

        void OnTriggerEnter(Collider other)
        {
            EventSys.Instance.SendEvent(LogicEvent.StageLeaveGround, ground);
            // Disabling the collider limits the event to once per Reset, whatever enters
            // afterward.
            GetComponent<Collider>().enabled = false;
        }

        public void Reset()
        {
            GetComponent<Collider>().enabled = true;
        }
    }
}
