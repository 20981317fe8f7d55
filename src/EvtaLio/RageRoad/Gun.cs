/*
 * A pooled gun mounted on a car. Fire plays the muzzle effect, and also the shot audio when sound
 * is on in settings. PlayDied hands the gun to physics with a solid collider. ResetGun makes it a
 * kinematic trigger again, and Recycle returns it to the pool under ResPath.
 */
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class Gun : MonoBehaviour
    {
        [Tooltip("枪口")]
        public Transform Muzzle;
        public Rigidbody Rigidbody;
        public Collider Collider;
        public ParticleSystem MuzzleEffect;
        public AudioSource AudioSource;
        [Tooltip("射击精度曲线，作用于最小精度值")]
        public AnimationCurve AccuracyCurve;
        public string ResPath;

        public int Index;
        
        private void Start()
        {

        }

        private void Update()
        {

        }

        public void PlayDied()
        {
            Rigidbody.isKinematic = false;
            Collider.isTrigger = false;
        }

        public void ResetGun()
        {
            // Undoes PlayDied and zeroes the local pose, so a reused gun sits back on its mount.
            Rigidbody.isKinematic = true;
            Collider.isTrigger = true;
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
        }

        public void Fire()
        {
            MuzzleEffect.Play();
            if (RecordMgr.Instance.SettingData.IsSound)
            {
                AudioSource.Play();
            }
        }

        public void Recycle()
        {
            PoolSys.Instance.Recycling(ResPath, gameObject);
        }

    }
}
