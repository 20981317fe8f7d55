/*
 * Moves a pooled projectile and reports what it hits. Fire loads the shot's settings. Each Update
 * then rebuilds velocity from SpeedCurve at the fraction of MaxFlyTime that has passed, turns the
 * bullet to face that velocity, and returns it to the pool once the fraction passes 1 or a hit has
 * flagged it. Physics callbacks go to Collide, which picks events by the hit object's layer and
 * only sets the recycle flag.
 */
using EvtaLio.Data;
using EvtaLio.Framework;
using UnityEngine;

namespace EvtaLio.RageRoad {
    public class Bullet : Item {

        public Vector3 moveDir;
        public int Damage;
        /// <summary>
        /// Must be above zero, because SetSpeed divides elapsed time by it and only a ratio above 1
        /// ends the flight.
        /// </summary>
        [Tooltip("最长生命周期，单位秒")]
        public float MaxFlyTime;

        protected float FireTime;
        protected bool IsFlying;
        protected bool IsFire;

        public TrailRenderer Trail;
        public Collider Collider;
        public Rigidbody Rigidbody;

        [Tooltip("速度曲线")]
        public AnimationCurve SpeedCurve;
        public float MoveSpeed { get; protected set; }

        protected bool _paused;
        /// <summary>
        /// Collide sets this flag and the next Update acts on it while flying, so the return to the
        /// pool happens in Update rather than inside the physics callback.
        /// </summary>
        private bool _tobeRecycle;

        void Start() {
        }

        protected  void InitEvent() {
                EventSys.Instance.AddHandler(LogicEvent.TimerPause, OnPause);
                EventSys.Instance.AddHandler(LogicEvent.TimerResume, OnResume);
        }

        void OnResume(object p1, object p2) {
                _paused = false;
        }

        void OnPause(object p1, object p2) {
                _paused = true;
        }

        void Update() {
                if(IsFlying) {
                        float percent = SetSpeed();
                        transform.rotation = Quaternion.LookRotation(Rigidbody.velocity);
                        if(percent > 1 || _tobeRecycle) {
                                PoolSys.Instance.Recycling(_prefabName, gameObject);
                                RecycleSelf();
                        }
                }
        }

        /// <summary>
        /// Returns elapsed flight time divided by MaxFlyTime and sets velocity to moveDir ×
        /// MoveSpeed × Time.fixedDeltaTime × the curve value. For example, MaxFlyTime 2 with 1
        /// second elapsed gives 0.5, and MoveSpeed 3000 with a 0.02 step and a curve value of 1
        /// gives 60 along moveDir, whose length also scales the result.
        /// </summary>
        float SetSpeed() {
                float percent = (TimerSys.Instance.time - FireTime) / MaxFlyTime;
                float curveVal = SpeedCurve.Evaluate(percent);
                Rigidbody.velocity = moveDir * MoveSpeed * Time.fixedDeltaTime * curveVal;
                return percent;
        }

        /// <summary>
        /// Sets the layer and position before enabling the collider and clears the trail, so it
        /// doesn't streak from the bullet's last pooled spot. It ends with SetSpeed, so velocity is
        /// already set at progress 0 before the first Update.
        /// </summary>
        public virtual void Fire(Vector3 mDir,float spd,int layer,Vector3 startPos,int power) {
                InitEvent();
                moveDir = mDir;
                MoveSpeed = spd;
                gameObject.layer = layer;
                transform.position = startPos;
                Damage = power;
                Collider.enabled = true;
                FireTime = TimerSys.Instance.time;
                IsFlying = true;
                IsFire = true;
                Trail.Clear();
                SetSpeed();
        }

        void FixedUpdate() {
                if(IsFire) {
                        IsFire = false;
                }
        }

        void OnTriggerEnter(Collider collider) {
                Collide(collider.gameObject, transform.position);
        }

        void OnCollisionEnter(Collision collision) {
                // A solid collision reports its first contact point, while the trigger path above
                // uses the bullet's own position.
                Collide(collision.collider.gameObject, collision.contacts[0].point);
        }

        protected virtual void Collide(GameObject obj, Vector3 pos) {
                // On the car layers, a hit object without a CarBody is only logged. Damage goes
                // out only when the body is Destroyable, but the bullet is flagged for recycling
                // either way. Layers not tested in this method leave the bullet flying.
                if(obj.layer == (int)Layers.Car || obj.layer == (int)Layers.EnemyCar) {
                        CarBody car = obj.GetComponent<CarBody>();
                        if(car == null) {
                                Debug.LogWarning("Layer = EnemyCar && CarBody == null");
                                return;
                        }
                        if(car.Destroyable) {
                                EventSys.Instance.SendEvent(LogicEvent.BulletCollideWithCar, car.Car, Damage);
                        }
                        ReadyToRecycle();
                        EventSys.Instance.SendEvent(LogicEvent.ShowHitEffect, car.Car, pos);
                        // Random.Range with int bounds excludes the upper one, so idx can pick any
                        // RicoShots entry.
                        int idx = Random.Range(0, GameConstants.RicoShots.Length);
                        EventSys.Instance.SendEvent(LogicEvent.PlayAudio, GameConstants.RicoShots[idx]);
                }
                if(obj.layer == (int)Layers.Wheel) {
                        Wheel wheel = obj.GetComponent<Wheel>().GetWheel();
                        if(wheel.Destroyable) {
                                EventSys.Instance.SendEvent(LogicEvent.BulletCollideWithWheel, wheel, Damage);
                        }
                        ReadyToRecycle();
                }
                if(obj.layer == (int)Layers.Enemy) {
                        ActorBody actorBody = obj.GetComponent<ActorBody>();
                        EventSys.Instance.SendEvent(LogicEvent.BulletCollideWithActor, actorBody, Damage);
                        ReadyToRecycle();
                }
                if(obj.layer == (int)Layers.Players) {
                        BodyType bType = obj.GetComponent<ActorBody>().BodyType;
                        // Only head hits report damage to the hero, but any player body part still
                        // stops the bullet.
                        if(bType == BodyType.Head) {
                                EventSys.Instance.SendEvent(LogicEvent.BulletCollideHero, false, Damage);
                        }
                        ReadyToRecycle();
                }
                if(obj.layer == (int)Layers.Ground) {
                        ReadyToRecycle();
                }
        }

        void ReadyToRecycle() {
                _tobeRecycle = true;
        }

        protected virtual void RecycleSelf() {
                IsFlying = false;
                _tobeRecycle = false;
                Collider.enabled = false;
                PoolSys.Instance.Recycling(_prefabName, gameObject);
        }
    }
}
