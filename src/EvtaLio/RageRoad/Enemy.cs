/*
 * An enemy actor riding in a car. Seating sets its driver flag and plays the seat pose animation,
 * and shooting can start only from a seated or hiding pose. Init and PlayDied both switch the head
 * collider back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using EvtaLio.Framework;
using EvtaLio.Data;

namespace EvtaLio.RageRoad {
	public class Enemy : Actor {
                public bool IsCarDriver;
                public Collider HeadColldier;
                // Use this for initialization
                void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

                public override void SetSeat(Car car, CarSeat seat) {
                        base.SetSeat(car, seat);
                        IsCarDriver = seat.isDriver;
                        // The trigger name is the seat type's name, so the Animator needs a
                        // trigger spelled like each SeatType value.
                        Anim.SetTrigger(Seat.Type.ToString());
                }

                IEnumerator SeatAnim() {
                        yield return new WaitForEndOfFrame();
                        Anim.SetTrigger(Seat.Type.ToString());
                }

                public void StartShoot() {
                        var state = Anim.GetCurrentAnimatorStateInfo(0);
                        // Shooting starts only from the sitRight, sitLeft or standHide states on
                        // layer 0. EndShoot is reset first, so a trigger left from StopShoot can't
                        // end the new shot at once.
                        if (state.IsName(SeatType.sitRight.ToString()) || state.IsName(SeatType.sitLeft.ToString()) || state.IsName(SeatType.standHide.ToString())) {
                                Anim.ResetTrigger("EndShoot");
                                Anim.SetTrigger("StartShoot");
                        }
                }

                public void StopShoot() {
                        Anim.SetTrigger("EndShoot");
                }

                public void SetHeadCollider(bool isEnable) {
                        this.HeadColldier.enabled = isEnable;
                }

                public override void Init() {
                        base.Init();
                        SetHeadCollider(true);
                }

                public override void PlayDied() {
                        base.PlayDied();
                        SetHeadCollider(true);
                }
        }
}
