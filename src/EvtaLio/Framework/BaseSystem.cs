/*
 * Base for game systems: a MonoBehaviour whose empty virtual hooks for setup, reset, release and
 * per-frame updates are overridden by subclasses.
 */
using UnityEngine;
namespace EvtaLio.Framework
{
    public class BaseSystem : MonoBehaviour
    {
        virtual public void Init()
        {
            
        }

        public void BaseReset()
        {
            Reset();
        }

        virtual public void Reset()
        {
        }

        virtual public void Release()
        {
            
        }

        public virtual void SysUpdate()
        {

        }

        public virtual void SysLateUpdate()
        {

        }

        public string GetName()
        {
            // Uses the runtime type, so a subclass such as PoolSys reports its own name.
            return GetType().Name;
        }
    }
}
