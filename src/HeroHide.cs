/*
 * Empty animator state behaviour with no overrides, so attaching it to a state changes nothing.
 */
using UnityEngine;

public class HeroHide : StateMachineBehaviour {
}
