using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class EnemyStandHide : StateMachineBehaviour
    {
        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.GetComponentInParent<Enemy>().SetHeadCollider(false);
        }

    }

    public class EnemyStandShoot : StateMachineBehaviour
    {
        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.gameObject.GetComponentInParent<Enemy>().SetHeadCollider(true);
        }

    }
}
