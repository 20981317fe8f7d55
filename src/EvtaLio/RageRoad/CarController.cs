/*
 * Drives a car's WheelColliders toward a target and plays its break-apart effect. Each FixedUpdate
 * turns the signed distance to the target into a wanted speed through DistanceToSpeedCurve. The
 * gap between that and the current speed becomes either motor or brake torque, applied to each
 * intact wheel along with the angle set by SetSteer. Fire, BrakeToStop, Broken and Reset move the
 * car between states, and Reset reattaches the broken wheels and parts.
 */
using System.Collections.Generic;
using UnityEngine;
using EvtaLio.Framework;
using EvtaLio.Data;

namespace EvtaLio.RageRoad {
	public class CarController : MonoBehaviour {

                public Rigidbody Rb;

                public Transform TailLeft;
                public Transform TailRight;
                public Transform Center;

                public List<CarWheel> Wheels;
                public List<Rigidbody> Parts;

                private float _steer;
                public float NowSteer{ get { return _steer; } }

                /// <summary>
                /// Invoked when a braking car drops below 1 unit per second and is stopped.
                /// </summary>
                public System.Action OnStoped;

                [Tooltip("与目标点的距离与速度的关系曲线")]
                public AnimationCurve DistanceToSpeedCurve;
                [Tooltip("速度差值与动力的关系曲线")]
                public AnimationCurve DeltaSpeedToMotorCurve;
                [Tooltip("当方向偏离时，轮胎转动角度")]
                public AnimationCurve SteeringCurve;

                /// <summary>
                /// Impulse points used by Broken, filled in Awake from TailLeft, TailRight and
                /// Center.
                /// </summary>
                private List<Transform> _forcePoses;
                private Transform _targetTrans;
                private Vector3 _targetDiff;
                private Vector3 _targetPos;
                /// <summary>
                /// Chooses whether GetTarget reads the followed transform plus its offset or the
                /// fixed position. None yields the world origin.
                /// </summary>
                private TargetType _targetType;
                private enum TargetType{
                        None,
                        Trans,
                        Vec3,
                }

                private float _nowMotorTorque;
                public float NowMotorTorque{ get { return _nowMotorTorque; } }
                private float _nowBrakeTorque;
                public float NowBrakeTorque { get { return _nowBrakeTorque; } }
                private float _distance;
                public float Distance { get { return _distance; } }
                /// <summary>
                /// Speed along the car's forward axis that Fire sets directly.
                /// </summary>
                public float InitSpeed;

                protected CarBrokenType _brokenType;
                public CarBrokenType BrokenType { get { return _brokenType; } }

		void Awake () {
                        _forcePoses = new List<Transform>();
                        _forcePoses.Add(TailLeft);
                        _forcePoses.Add(TailRight);
                        _forcePoses.Add(Center);
                }
		
		void Start () {
		}

        /// <summary>
        /// Copies the collider's simulated world pose onto the visual wheel, so spin and suspension
        /// show on the mesh.
        /// </summary>
        void ApplyLocalPositionToVisuals(WheelCollider collider, Wheel visualWheel) {
                Vector3 position;
                Quaternion rotation;
                collider.GetWorldPose(out position, out rotation);

                visualWheel.transform.position = position;
                visualWheel.transform.rotation = rotation;
        }

        /// <summary>
        /// Only Racing produces drive. If the curve wants 20 at the current distance and the car
        /// does 15, the gap of 5 is looked up in DeltaSpeedToMotorCurve. If the car does 25, the
        /// gap is negative and this returns 0, leaving the work to GetBrakeTorque.
        /// </summary>
        float GetMotorTorque(float distance) {
                switch (_state){
                        case CarState.Racing:
                                float deltaVal = DistanceToSpeedCurve.Evaluate(distance) - NowSpeed();
                                if (deltaVal < 0)
                                        return 0;
                                return DeltaSpeedToMotorCurve.Evaluate(deltaVal);
                        default:
                                return 0;
                }
        }

        /// <summary>
        /// Mirrors GetMotorTorque: a negative gap gives the absolute curve value as brake torque.
        /// At a gap of exactly 0, both methods return the curve value at 0. Brake state uses the
        /// curve value at 100, and every other state gives no braking.
        /// </summary>
        float GetBrakeTorque(float distance) {
                switch (_state) {
                        case CarState.Racing:
                                float deltaVal = DistanceToSpeedCurve.Evaluate(distance) - NowSpeed();
                                if (deltaVal > 0)
                                        return 0;
                                return Mathf.Abs(DeltaSpeedToMotorCurve.Evaluate(deltaVal));
                        case CarState.Brake:
                                return DeltaSpeedToMotorCurve.Evaluate(100);
                        default:
                                return 0;
                }
        }

        /// <summary>
        /// diff is added to the target's current position on every read, so the car chases a point
        /// that moves with the transform.
        /// </summary>
        public void SetTarget(Transform target, Vector3 diff) {
                _targetType = TargetType.Trans;
                this._targetTrans = target;
                this._targetDiff = diff;
        }

        public void SetTargetPos(Vector3 tPos) {
                _targetType = TargetType.Vec3;
                this._targetPos = tPos;
        }

        Vector3 GetTarget() {
                switch (_targetType) {
                        case TargetType.Trans:
                                return _targetTrans.position + _targetDiff;
                        case TargetType.Vec3:
                                return _targetPos;
                        default:
                                return Vector3.zero;
                }
        }

        protected CarState _state;

        /// <summary>
        /// A broken car skips this whole step, so the wheel inputs stay as they were.
        /// </summary>
        void FixedUpdate() {
                if (_state == CarState.Broken) {
                        return;
                }

                // 计算目标方位是否在自身后方
                _distance = Vector3.Distance(GetTarget(), transform.position);
                // Distance turns negative when the target is behind along world z. A target at z
                // 10 with the car at z 15 gives -5, so the curves are also read at negative
                // distances.
                if (GetTarget().z < transform.position.z)
                        _distance *= -1;
                _nowMotorTorque = GetMotorTorque(_distance);
                _nowBrakeTorque = GetBrakeTorque(_distance);
                // Broken wheels are skipped. Steer and drive go only to wheels flagged for them,
                // while brake torque goes to every remaining wheel.
                foreach(var wheel in Wheels) {
                        if (wheel.IsBroken)
                                continue;
                        if (wheel.steering) {
                                wheel.WheelCollider.steerAngle = _steer;
                        }
                        if (wheel.motor) {
                                wheel.WheelCollider.motorTorque = _nowMotorTorque;
                        }
                        wheel.WheelCollider.brakeTorque = _nowBrakeTorque;
                }
                // Speed is the velocity magnitude. A braking car below 1 is snapped to rest, and
                // the callback fires once because the state leaves Brake.
                if (_state == CarState.Brake && NowSpeed() < 1) {
                        Rb.velocity = Vector3.zero;
                        _state = CarState.Stop;
                        if(OnStoped != null) {
                                OnStoped();
                        }
                }
        }

        public bool IsBroken() {
                return this._state == CarState.Broken;
        }

        public float NowSpeed() {
                return Rb.velocity.magnitude;
        }

        void Update() {
                foreach (var wheel in Wheels) {
                        if (wheel.IsBroken)
                                continue;
                        ApplyLocalPositionToVisuals(wheel.WheelCollider, wheel.Wheel);
                }
        }

        /// <summary>
        /// Picks a break type when asked for Random and gives the body an upward impulse at one of
        /// the three force points. It then detaches wheels according to the type and frees the
        /// loose parts.
        /// </summary>
        public virtual void Broken(CarBrokenType bType) {
                if(bType == CarBrokenType.Random) {
                    // Int Random.Range excludes its upper bound, so this yields the enum value
                    // numbered 2 or 3.
                    bType = (CarBrokenType)UnityEngine.Random.Range(2, 4);
                }
                _brokenType = bType;
                _state = CarState.Broken;

                float forceMin = GameUtil.GetConstantVal(ConstantId.CarDestroyJumpForceMin);
                float forceMax = GameUtil.GetConstantVal(ConstantId.CarDestroyJumpForceMax);
                float jumpForce = UnityEngine.Random.Range(forceMin, forceMax);
                Rb.AddForceAtPosition(Vector3.up * jumpForce, GetBrokenForcePos(bType), ForceMode.Impulse);

                float wheelForceMin = GameUtil.GetConstantVal(ConstantId.CarDestroyWheelJumpForceMin);
                float wheelForceMax = GameUtil.GetConstantVal(ConstantId.CarDestroyWheelJumpForceMax);
                float wheelJumpForce = UnityEngine.Random.Range(wheelForceMin, wheelForceMax);

                // The front wheel on the broken side always detaches, and each other wheel
                // detaches on a coin flip. Body and Actor use the coin flip for every wheel, and
                // other types detach none. Detached wheels get solid colliders, gravity and an
                // upward impulse, and Reset on the visual wheel runs for each wheel whether it
                // detached or not.
                switch (bType) {
                    case CarBrokenType.LeftMotorWheel:
                                foreach (var wheel in Wheels) {
                                        if (wheel.wType == WheelType.LeftFront || UnityEngine.Random.Range(0f, 1f) > 0.5f) {
                                                wheel.Wheel.Collider.isTrigger = false;
                                                wheel.SetBroken(true);
                                                Rigidbody wheelRb = wheel.Wheel.Rigidbody;
                                                wheelRb.useGravity = true;
                                                wheelRb.AddForceAtPosition(Vector3.up * wheelJumpForce, wheelRb.position, ForceMode.Impulse);
                                        }
                                        wheel.Wheel.Reset();
                                }
                                break;
                        case CarBrokenType.RightMotorWheel:
                                foreach (var wheel in Wheels) {
                                        if (wheel.wType == WheelType.RightFront || UnityEngine.Random.Range(0f, 1f) > 0.5f) {
                                                wheel.Wheel.Collider.isTrigger = false;
                                                wheel.SetBroken(true);
                                                Rigidbody wheelRb = wheel.Wheel.Rigidbody;
                                                wheelRb.useGravity = true;
                                                wheelRb.AddForceAtPosition(Vector3.up * wheelJumpForce, wheelRb.position, ForceMode.Impulse);
                                        }
                                        wheel.Wheel.Reset();
                                }
                                break;
                        case CarBrokenType.Body:
                        case CarBrokenType.Actor:
                                foreach (var wheel in Wheels) {
                                        if (UnityEngine.Random.Range(0f, 1f) > 0.5f) {
                                                wheel.Wheel.Collider.isTrigger = false;
                                                wheel.SetBroken(true);
                                                Rigidbody wheelRb = wheel.Wheel.Rigidbody;
                                                wheelRb.useGravity = true;
                                                wheelRb.AddForceAtPosition(Vector3.up * wheelJumpForce, wheelRb.position, ForceMode.Impulse);
                                        }
                                        wheel.Wheel.Reset();
                                }
                                break;
                }

                PartsBroken();
        }

        /// <summary>
        /// Chooses uniformly among the three force points, whatever break type is passed.
        /// </summary>
        Vector3 GetBrokenForcePos(CarBrokenType bType) {
                int idx = UnityEngine.Random.Range(0, _forcePoses.Count);
                return _forcePoses[idx].position;
        }

        /// <summary>
        /// Lets physics take over the detachable parts; Reset makes them kinematic again and zeroes
        /// their local pose.
        /// </summary>
        protected void PartsBroken() {
                foreach (var part in Parts) {
                        part.isKinematic = false;
                }
        }

        public virtual void Fire() {
                _state = CarState.Racing;
                Rb.velocity = this.transform.forward * InitSpeed;
        }

        public void BrakeToStop() {
                _state = CarState.Brake;
        }

        /// <summary>
        /// Sets Stop, so the car stays put until Fire. Wheel colliders are re-enabled, and the
        /// visual wheels go back to trigger colliders without gravity.
        /// </summary>
        public void Reset() {
                _brokenType = CarBrokenType.None;
                _state = CarState.Stop;
                foreach (var wheel in Wheels) {
                        wheel.SetBroken(false);
                        wheel.Wheel.Collider.isTrigger = true;
                        wheel.Wheel.Rigidbody.useGravity = false;
                }
                foreach(var part in Parts) {
                        part.isKinematic = true;
                        part.transform.localPosition = Vector3.zero;
                        part.transform.localRotation = Quaternion.identity;
                }
        }

        /// <summary>
        /// SteeringCurve maps the heading error in degrees to the wheel steer angle used in the
        /// next FixedUpdate.
        /// </summary>
        public void SetSteer(float angle) {
                _steer = SteeringCurve.Evaluate(angle);
        }
    }
}
