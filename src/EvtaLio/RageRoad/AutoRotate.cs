/*
 * Spins its GameObject by rotateSpeed degrees around rotateDir once per frame, so the turn rate
 * follows the frame rate.
 */
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class AutoRotate : MonoBehaviour
    {
        public Vector3 rotateDir;
        public float rotateSpeed;

        private void Start()
        {
        }

        private void Update()
        {
            transform.Rotate(rotateDir, rotateSpeed);
        }
    }
}
