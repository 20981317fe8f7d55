/*
 * Links a body part, Head or Body, to its owning Actor.
 */
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class ActorBody : MonoBehaviour
    {
        public BodyType BodyType;
        public Actor Actor;
    }
}
