/*
 * A pooled item that can schedule its own return to the pool. Init stores the pool key, and
 * RecycleAfter starts a timed coroutine that recycles the object under that key. OnDestroy stops a
 * pending coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class Item : MonoBehaviour
    {
        protected string _prefabName;
        protected Coroutine _desCor;

        public void Init(string pName)
        {
            _prefabName = pName;
        }
        
        public void RecycleAfter(float seconds)
        {
            // A coroutine cannot start on an inactive object, so the call does nothing then.
            if (gameObject.activeSelf)
            {
                _desCor = StartCoroutine(RecyeleProgress(seconds));
            }
        }

        private IEnumerator RecyeleProgress(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            PoolSys.Instance.Recycling(_prefabName, gameObject);
        }

        private void OnDestroy()
        {
            if (_desCor != null)
            {
                StopCoroutine(_desCor);
            }
        }
    }
}
