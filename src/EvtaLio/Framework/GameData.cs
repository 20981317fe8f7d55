/*
 * Declares GameData, a class with no members, in the framework namespace.
 */
using UnityEngine;

namespace EvtaLio.Framework
{
    public class GameData
    {
        
    }
}
