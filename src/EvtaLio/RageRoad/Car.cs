/*
 * Base for cars that carry actors and steer along a generated Bezier path. Init must run first: it
 * creates the actor lists, resets the CarController and subscribes to the pause events, after
 * which FillActor seats actors in seat order. FollowPath steers toward a point just ahead on the
 * path and can rebuild that path from the current position to GetTargetPos. Broken hands the wreck
 * to the controller and, after a configured delay, recycles the car, its dead actors and its
 * PathCreator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathCreation;
using UnityEngine;
using EvtaLio.Framework;
using EvtaLio.Data;

namespace EvtaLio.RageRoad {
	public abstract class Car : MonoBehaviour {

                public int Uid;
                public bool Inited;
                public CarController Controller;
                public List<CarSeat> Seats;
                public List<Actor> Actors;
                public List<Actor> DeadActors;

                public PathCreator PCreator { get; private set; }

                public string PrefabName;
                public Transform GunPos;
                public List<Transform> AimedPos;
                public Transform BoomPos;

                protected bool _paused;

                // Use this for initialization
                void Start() {
                        // Unity's lifecycle calls are forwarded to virtual hooks that subclasses
                        // can override.
                        CustomStart();
                }
		
		// Update is called once per frame
		void Update () {
                        CustomUpdate();
        }

                void OnDestroy() {
                        CustomDestroy();
                }

                public virtual void Init() {
                        Inited = true;
                        Actors = new List<Actor>();
                        DeadActors = new List<Actor>();
                        Controller.Reset();
                        InitEvent();
                }

                protected void InitEvent() {
                        EventSys.Instance.AddHandler(LogicEvent.TimerPause, OnPause);
                        EventSys.Instance.AddHandler(LogicEvent.TimerResume, OnResume);
                }

                void OnResume(object p1, object p2) {
                        _paused = false;
                }

                void OnPause(object p1, object p2) {
                        _paused = true;
                }

                /// <summary>
                /// By default the target is the car's own position.
                /// </summary>
                protected virtual Vector3 GetTargetPos() {
                        return transform.position;
                }

                /// <summary>
                /// Builds a two-anchor path from the car to the target and places the two control
                /// handles a fifth of the distance out: one ahead of the car along its forward
                /// axis, the other behind the target along world -z. For a 50 unit gap, each handle
                /// sits 10 units from its anchor.
                /// </summary>
                protected virtual void CheckPath() {
                        List<Vector3> points = new List<Vector3>();
                        points.Add(transform.position);
                        points.Add(GetTargetPos());
                        float diff = Vector3.Distance(transform.position, GetTargetPos()) * 0.2f;
                        BezierPath path = new BezierPath(points, false, PathSpace.xyz);
                        path.ControlPointMode = BezierPath.ControlMode.Aligned;

                        path.SetPoint(1, transform.position + transform.forward * diff);
                        path.SetPoint(2, GetTargetPos() + Vector3.back * diff);
                        PCreator.bezierPath = path;
                }

                protected virtual void FollowPath(bool isAutoCheck) {
                        float t = PCreator.path.GetClosestTimeOnPath(transform.position);
                        // Samples the direction 0.1 of path time past the closest point, and Stop
                        // clamps that sample at the end of the path.
                        Vector3 dir = PCreator.path.GetDirection(t + 0.1f, EndOfPathInstruction.Stop);
                        // The signed angle is measured around world up, negative when the path
                        // bends left; the controller maps it through SteeringCurve.
                        float angle = Vector3.SignedAngle(transform.forward, dir, Vector3.up);
                        Controller.SetSteer(angle);

                        if(isAutoCheck) {
                                CheckPath();
                        }
                }

                public void SetPCreator(PathCreator pc) {
                        this.PCreator = pc;
                }

                public virtual void FillActor(Actor actor) {
                        // Seats fill in list order, with Actors.Count picking the next free seat.
                        // With 3 seats, a fourth actor is logged and left unseated.
                        if(Actors.Count >= Seats.Count) {
                                Debug.LogError("Actors More Than Seats");
                                return;
                        }
                        actor.SetSeat(this, Seats[Actors.Count]);
                        Actors.Add(actor);
                }

                /// <summary>
                /// Clears Actors but not DeadActors, which RecycleProgress returns to the pool. The
                /// delayed recycle starts only if the object is active.
                /// </summary>
                public virtual void Broken(CarBrokenType type) {
                        Controller.Broken(type);
                        Actors.Clear();
                        if(gameObject.activeSelf){
                                StartCoroutine(RecycleProgress());
                        }
                }

                IEnumerator RecycleProgress() {
                        float delayTime = GameUtil.GetConstantVal(ConstantId.CarDestroyRecycleDelay);
                        yield return new WaitForSeconds(delayTime);
                        // The car goes back to the pool under PrefabName, while its path object
                        // goes back under the fixed path prefab key.
                        PoolSys.Instance.Recycling(PrefabName, gameObject);

                        foreach(var actor in DeadActors) {
                                actor.Recycle();
                        }
                        DeadActors.Clear();
                        PoolSys.Instance.Recycling("Prefabs/Items/PathCreator", PCreator.gameObject);
                }
                public void BrakeToStop() {
                        Controller.BrakeToStop();
                }

                protected virtual void CustomStart() {
                }
                protected virtual void CustomUpdate() {
                }
                protected virtual void CustomDestroy() {
                }
        }
}
