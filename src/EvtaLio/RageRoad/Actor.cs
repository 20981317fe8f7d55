/*
 * An actor rides in a car seat, holds a gun and maybe a helmet, and switches between
 * animator-driven and ragdoll physics. Init starts it animated. PlayDied hands its bodies to
 * physics, tells the gun and drops the helmet, and CloseRagDoll undoes the ragdoll and resets the
 * gun. Recycle returns the gun, then this object, to the pool under PrefabPath. PlayDied and
 * CloseRagDoll expect Gun to be set by SetGun first, unlike Recycle, which checks it.
 */
using System.Collections.Generic;
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class Actor : MonoBehaviour
    {
        public int Uid;
        public string PrefabPath;
        public Car Car;
        public CarSeat Seat;
        public Animator Anim;
        public Transform AimedPos;
        public Transform GunPos;
        public Transform HelmetPos;
        public List<Rigidbody> RigidBodies;
        public Gun Gun;

        private EnemyHelmet _helmet;

        public virtual void Init()
        {
            SetRagDoll(false);
        }

        public virtual void SetSeat(Car car, CarSeat seat)
        {
            Car = car;
            Seat = seat;
            SetParent(transform, seat.transform);
        }

        public void SetGun(Gun gun)
        {
            Gun = gun;
            // Assigning parent keeps the gun's world pose, unlike SetParent below, which zeroes
            // the local position and rotation.
            gun.transform.parent = GunPos;
            gun.ResetGun();
        }

        public void SetHelmet(GameObject helmet)
        {
            // If the object has no EnemyHelmet, _helmet is null, and DropHelmet and BeHurt then do
            // nothing.
            _helmet = helmet.GetComponent<EnemyHelmet>();
            SetParent(helmet.transform, HelmetPos);
        }

        public void DropHelmet()
        {
            if (_helmet != null)
            {
                _helmet.Drop();
                // Cleared so that a second drop or a later hit does nothing.
                _helmet = null;
            }
        }

        public void BeHurt(float hpPercent)
        {
            if (_helmet != null)
            {
                _helmet.BeHurt(hpPercent);
            }
        }

        public virtual void PlayDied()
        {
            SetRagDoll(true);
            Gun.PlayDied();
            DropHelmet();
        }

        public void CloseRagDoll()
        {
            SetRagDoll(false);
            Gun.ResetGun();
        }

        public virtual void Recycle()
        {
            if (Gun != null)
            {
                Gun.Recycle();
            }
            PoolSys.Instance.Recycling(PrefabPath, gameObject);
        }

        protected virtual void SetAnimEnable(bool enable)
        {
            Anim.enabled = enable;
        }

        private void SetRagDoll(bool isOn)
        {
            SetAnimEnable(!isOn);
            // When on, the animator stops and the bodies leave kinematic mode and fall under
            // gravity. When off, the animator poses them again.
            foreach (var rb in RigidBodies)
            {
                rb.isKinematic = !isOn;
                rb.useGravity = isOn;
            }
        }

        private static void SetParent(Transform child, Transform parent)
        {
            child.parent = parent;
            child.localPosition = Vector3.zero;
            child.localEulerAngles = Vector3.zero;
        }
    }
}
