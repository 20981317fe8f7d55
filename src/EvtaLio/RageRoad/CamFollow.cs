/*
 * Drives a follow camera for the main car. Each LateUpdate first puts the parent transform on the
 * ground under the car. It then blends the camera toward one of three poses: CamFast in rest mode,
 * a scripted approach to a target during a focus rollover, or otherwise the CamRecord pose
 * captured in SetMainCar. Both special modes are switched by event handlers that SetMainCar
 * registers, and nothing moves until it has set the car.
 */
using UnityEngine;
using EvtaLio.Data;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad {
        /// <summary>
        /// 摄像机控制
        /// </summary>
	public class CamFollow : MonoBehaviour {

                public Transform _mainCar;
                public Camera _mainCam;

                public float RotateSpeed;
                private Vector3 _relativePos;

                public Transform CamFast;
                /// <summary>
                /// Normal pose, copied from the camera in SetMainCar. The idle blend and the last
                /// quarter of the focus shot both return to it.
                /// </summary>
                public Transform CamRecord;
                private bool _isInRest;
                /// <summary>
                /// Fraction of the remaining gap closed each frame. At 0.5, a 10 unit gap shrinks
                /// to 5, then to 2.5, so how fast the camera settles depends on frame rate.
                /// </summary>
                [Range(0.1f,1.0f)]
                public float ChangPosPercent;

                float _focusRolloverStartTime;
                bool _isInFocusRollover;
                Transform _focusTarget;
                public AnimationCurve FocusSlowMotionCurve;
                public float FocusFullTime;

                // Use this for initialization
                void Start() {
                        
                }

                /// <summary>
                /// Re-grounds the parent first and then snapshots the camera's pose and field of
                /// view into CamRecord, so the normal pose is whatever the camera held at this
                /// call.
                /// </summary>
                public void SetMainCar(Transform mainCar) {
                        this._mainCar = mainCar;
                        Vector3 groundPoint = GetGroundPoint();
                        // 保持原相对位置不变
                        transform.parent.position = groundPoint;
                        CamRecord.position = transform.position;
                        CamRecord.rotation = transform.rotation;
                        CamRecord.GetComponent<Camera>().fieldOfView = _mainCam.fieldOfView;

                        if(EventSys.Instance != null) {
                                EventSys.Instance.AddHandler(LogicEvent.SetRestCam, OnStartRest);
                                EventSys.Instance.AddHandler(LogicEvent.SetFightCam, OnStopRest);
                                EventSys.Instance.AddHandler(LogicEvent.StartFocusRollover, OnFocusRollover);
                        }
                }

                void OnStartRest(object p1,object p2) {
                        _isInRest = true;
                }

                void OnStopRest(object p1,object p2) {
                        _isInRest = false;
                }

                void UpdateRest() {
                        if(_isInRest) {
                                transform.position = Vector3.Lerp(transform.position, CamFast.position, ChangPosPercent);
                                transform.rotation = Quaternion.Lerp(transform.rotation, CamFast.rotation, ChangPosPercent);
                                _mainCam.fieldOfView = Mathf.Lerp(_mainCam.fieldOfView, CamFast.GetComponent<Camera>().fieldOfView, ChangPosPercent);
                        }
                }

                /// <summary>
                /// Casts 100 units straight down from the car against the Ground layer only. If
                /// nothing is hit, the car's own position is used.
                /// </summary>
                private Vector3 GetGroundPoint() {
                        int layerGround = LayerMask.GetMask(Layers.Ground.ToString());
                        RaycastHit hit;
                        if(Physics.Raycast(new Ray(_mainCar.transform.position, Vector3.down), out hit, 100, layerGround)) {
                                return hit.point;
                        }
                        return _mainCar.transform.position;
                }

                /// <summary>
                /// The rest and focus blends run before UpdateNormal, which steps aside while
                /// either mode is on.
                /// </summary>
                void LateUpdate() {
                        if(_mainCar == null) {
                                return;
                        }
                        Vector3 groundPoint = GetGroundPoint();
                        // 保持原相对位置不变
                        transform.parent.position = groundPoint;
                

                        UpdateRest();

                        UpdateFocus();

                        UpdateNormal();
                }

                void UpdateNormal() {
                        if(_isInRest || _isInFocusRollover) {
                                return;
                        }
                        transform.position = Vector3.Lerp(transform.position, CamRecord.position, ChangPosPercent);
                        transform.rotation = Quaternion.Lerp(transform.rotation, CamRecord.rotation, ChangPosPercent);
                        _mainCam.fieldOfView = Mathf.Lerp(_mainCam.fieldOfView, CamRecord.GetComponent<Camera>().fieldOfView, ChangPosPercent);
                }

                void OnFocusRollover(object p1, object p2) {
                        // p1 must be a Transform, because UpdateFocus reads its position every
                        // frame of the first quarter.
                        _focusTarget = p1 as Transform;
                        _focusRolloverStartTime = TimerSys.Instance.time;
                        _isInFocusRollover = true;
                        EventSys.Instance.SendEvent(LogicEvent.TimerScale, FocusSlowMotionCurve, FocusFullTime);
                }

                /// <summary>
                /// Runs in three phases measured in TimerSys time. With FocusFullTime 2, the camera
                /// turns toward and closes on the target from 0 to 0.5, holds from 0.5 to 1.5, and
                /// eases back toward CamRecord from 1.5 to 2. At 2 the mode ends and UpdateNormal
                /// takes over in the same LateUpdate.
                /// </summary>
                void UpdateFocus() {
                        if(!_isInFocusRollover) {
                                return;
                        }
                        float delta = TimerSys.Instance.time - _focusRolloverStartTime;
                        if(delta >= FocusFullTime) {
                                _isInFocusRollover = false;
                                return;
                        }

                        if(delta < FocusFullTime * 0.25f) {
                                Quaternion toRotation;
                                toRotation = Quaternion.LookRotation(_focusTarget.position - transform.position, Vector3.up);
                                // RotateTowards caps the turn at Time.deltaTime degrees per frame,
                                // which is about 1 degree per second.
                                transform.rotation = Quaternion.RotateTowards(transform.rotation, toRotation, Time.deltaTime * 1);
                                // Aims at the point 40% of the way to the target, then moves 2.5 ×
                                // deltaTime of the way toward it, so each frame closes only a
                                // small part of the gap.
                                Vector3 target = Vector3.Lerp(transform.position, _focusTarget.position, 0.4f);
                                transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * 2.5f);
                        } else if(delta > FocusFullTime * 0.75f) {
                                transform.rotation = Quaternion.Lerp(transform.rotation, CamRecord.rotation, Time.deltaTime * 1);
                                transform.position = Vector3.Lerp(transform.position, CamRecord.position, Time.deltaTime * 2.5f);
                        }

                }

        }
}
