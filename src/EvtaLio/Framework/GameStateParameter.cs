/*
 * Declares GameStateParameter, a class with no fields or methods, in the framework namespace.
 */
using UnityEngine;

namespace EvtaLio.Framework
{
    public class GameStateParameter
    {

    }
}
