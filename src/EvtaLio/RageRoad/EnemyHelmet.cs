/*
 * A pooled helmet that sits on an enemy as a kinematic object and shows damage through an animator
 * float. On Drop it detaches, falls under physics with an upward and backward impulse, and returns
 * itself to the pool. ResPath, set by Init, is the pool key used for recycling.
 */
using EvtaLio.Framework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class EnemyHelmet : MonoBehaviour
    {
        public Rigidbody Rb;
        public Animator Anim;
        public float DropForce;
        public string ResPath { get; private set; }

        protected Coroutine _desCor;

        private void Start()
        {

        }

        private void Update()
        {

        }

        public void BeHurt(float percent)
        {
            Anim.SetFloat("Percent", percent);
        }

        public void Init(string resPath)
        {
            ResPath = resPath;
            // Kinematic and gravity-free, so the helmet rides its parent instead of simulating.
            Rb.useGravity = false;
            Rb.isKinematic = true;
            Anim.SetTrigger("Normal");
        }

        public void Drop()
        {
            // Unparents first so the helmet stops moving with its owner.
            transform.parent = null;
            // A coroutine cannot start on an inactive object, so an inactive helmet is recycled at
            // once, and an active one after three seconds.
            if (gameObject.activeSelf)
            {
                _desCor = StartCoroutine(RecyeleProgress(3.0f));
            }
            else
            {
                PoolSys.Instance.Recycling(ResPath, gameObject);
            }
            Rb.useGravity = true;
            Rb.isKinematic = false;
            // The impulse is DropForce times (up + 0.5 back); for example, DropForce 10 gives (0,
            // 10, -5).
            Rb.AddForce((Vector3.up + Vector3.back * 0.5f) * DropForce, ForceMode.Impulse);
            Anim.SetTrigger("Normal");
        }

        private IEnumerator RecyeleProgress(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            PoolSys.Instance.Recycling(ResPath, gameObject);
        }
    }
}
