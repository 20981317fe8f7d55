/*
 * Marks the attached component's object to survive scene loads, once its Start runs.
 */
using UnityEngine;

namespace EvtaLio.Framework
{
    public class DontDestroy : MonoBehaviour
    {
        void Start()
        {
            Object.DontDestroyOnLoad(this);
        }
    }
}
