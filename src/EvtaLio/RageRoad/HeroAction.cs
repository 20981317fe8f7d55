using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class HeroJumpIn : StateMachineBehaviour
    {
        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            EventSys.Instance.SendEvent(LogicEvent.HeroJumpInEnd);
        }
    }

    public class HeroJumpOut : StateMachineBehaviour
    {
        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            EventSys.Instance.SendEvent(LogicEvent.HeroJumpOutEnd);
        }
    }
}
