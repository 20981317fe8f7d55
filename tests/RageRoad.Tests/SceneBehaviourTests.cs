/*
 * Tests scene components built by hand inside a test harness: ground streaming and item pooling in
 * Stage, camera blending in CamFollow, small per-frame behaviours, and debug panels. The helpers
 * Child, CamRig and Ground assemble GameObject hierarchies and wire their fields directly. The
 * tests then drive those objects with Game.Send events, Game.Run time and EngineLoop.Frame ticks.
 * Game.Boot or EngineLoop.Reset starts each test afresh. Non-public callbacks and fields are
 * reached through reflection, and Game.Step and Near come from PathExampleTests via the static
 * import.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using UnityEngine;
using Xunit;
using static RageRoad.Tests.PathExampleTests;

namespace RageRoad.Tests
{
    public class SceneBehaviourTests
    {
        /// <summary>
        /// Looks the method up by name among instance methods, public or not, so tests can fire
        /// Unity callbacks such as OnTriggerEnter directly; an unknown name makes GetMethod return
        /// null and the Invoke call throw.
        /// </summary>
        static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        /// <summary>
        /// Searches only non-public instance fields, so a public field of that name is not found;
        /// the value is cast to T.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);

        static Transform Child(Transform parent, string name, Vector3 localPos)
        {
            Transform t = new GameObject(name).transform;
            // The parent is set before localPosition so the offset is taken relative to the
            // parent.
            t.parent = parent;
            t.localPosition = localPos;
            return t;
        }

        /// <summary>
        /// The main camera sits at local (0,5,-10) under a root that tracks the car; CamRecord and
        /// CamFast are target poses with their own cameras. The flat 0.2 curve is what the focus
        /// test reads back as Time.timeScale.
        /// </summary>
        static CamFollow CamRig()
        {
            Transform root = new GameObject("CamRoot").transform;
            Transform cam = Child(root, "MainCam", new Vector3(0, 5, -10));
            var follow = cam.gameObject.AddComponent<CamFollow>();
            follow._mainCam = cam.gameObject.AddComponent<Camera>();
            (follow.CamRecord = Child(root, "CamRecord", Vector3.zero)).gameObject.AddComponent<Camera>();
            (follow.CamFast = Child(root, "CamFast", new Vector3(0, 2, -4))).gameObject.AddComponent<Camera>().fieldOfView = 40;
            follow.ChangPosPercent = 0.5f;
            follow.FocusSlowMotionCurve = new AnimationCurve(new Keyframe(0, 0.2f), new Keyframe(1, 0.2f));
            follow.FocusFullTime = 1;
            return follow;
        }

        /// <summary>
        /// Each ground spans 100 units along z. Its Target is at local z 90, the next trigger at 50
        /// and the leave trigger at 100. It has one decoration point, whose Preview child should be
        /// hidden, and one bump point.
        /// </summary>
        static StageGround Ground(Transform root, float z)
        {
            var g = Child(root, "Ground", new Vector3(0, 0, z)).gameObject.AddComponent<StageGround>();
            g.GroundSize = 100;
            g.Target = Child(g.transform, "Target", new Vector3(0, 0, 90));
            (g.NextTrigger = Child(g.transform, "Next", new Vector3(0, 0, 50)).gameObject.AddComponent<StageNextTrigger>()).gameObject.AddComponent<Collider>();
            (g.LeaveTrigger = Child(g.transform, "Leave", new Vector3(0, 0, 100)).gameObject.AddComponent<StageLeaveTrigger>()).gameObject.AddComponent<Collider>();
            g.LeaveTrigger.ground = g;
            g.RandomPoints = new List<Transform> { Child(g.transform, "Tree", new Vector3(8, 0, 20)) };
            Child(g.RandomPoints[0], "Preview", Vector3.zero);
            g.BumpPoints = new List<Transform> { Child(g.transform, "Bump", new Vector3(0, 0, 60)) };
            return g;
        }

        [Fact]
        public void StageStreamsGroundsAheadAsTheCarPassesTriggersAndRecyclesLeftItems()
        {
            Game.Boot();
            ChapterTableData chapter = ChapterTableData.Arr[0];
            // The item prefabs carry Item; seed the pool with such copies, idle, as the scene's prefabs would give.
            var items = new List<Item>();
            // Four copies of each decoration and bump name give the pool enough idle items for two
            // grounds at once.
            foreach (string n in chapter.Decorations.Concat(chapter.Bumps).SelectMany(n => Enumerable.Repeat(n, 4)))
            {
                items.Add(PoolSys.Instance.CreateResource(GameConstants.DecorationPath + n).AddComponent<Item>());
            }
            // Stripping "(Clone)" makes the recycle key match the path the item was created from,
            // so later requests reuse these copies.
            items.ForEach(i => PoolSys.Instance.Recycling(GameConstants.DecorationPath + i.name.Replace("(Clone)", ""), i.gameObject));
            var stage = new GameObject("Stage").AddComponent<Stage>();
            stage.CamFollow = CamRig();
            stage.Grounds = new List<StageGround> { Ground(stage.transform, 0), Ground(stage.transform, 100), Ground(stage.transform, 200) };
            Vector3 target = default;
            // Records the position carried by each PlayerCarResetTarget event so the test can
            // check where the car is sent.
            EventSys.Instance.AddHandler(LogicEvent.PlayerCarResetTarget, (p1, p2) => target = (Vector3)p1);
            Transform car = new GameObject("Car").transform;
            car.position = new Vector3(0, 0, 5);
            Game.Run(Game.Step);

            Game.Send(LogicEvent.InitStage, chapter, car);
            StageGround g0 = stage.Grounds[0], g2 = stage.Grounds[2];
            Assert.False(g0.RandomPoints[0].GetChild(0).gameObject.activeSelf);
            Vector3[] Live() => items.Where(i => i.gameObject.activeSelf).Select(i => i.transform.position).ToArray();
            // After init only ground 0 is dressed: one item on its tree point and one on its bump
            // point.
            Assert.Equal(new[] { g0.RandomPoints[0].position, g0.BumpPoints[0].position }, Live());
            Assert.Equal(car.position, stage.CamFollow.transform.parent.position);
            Game.Send(LogicEvent.ResetPCarTarget);
            Assert.Equal(g0.Target.position, target);

            // Passing ground 0's next trigger moves ground 2 to z 100, makes it the current index
            // and retargets the car to it. The trigger is then disabled, and ground 2's two items
            // join ground 0's, giving 4.
            Call(g0.NextTrigger, "OnTriggerEnter", (Collider)null);
            Assert.Equal(2, stage.GroundIndex);
            Assert.Equal(new Vector3(0, 0, 100), g2.transform.position);
            Assert.Equal(g2.Target.position, target);
            Assert.False(g0.NextTrigger.GetComponent<Collider>().enabled);
            Assert.Equal(4, Live().Length);

            Call(g0.LeaveTrigger, "OnTriggerEnter", (Collider)null);
            // After leaving ground 0 and waiting 1.1 s, its items are recycled and only ground 2's
            // remain live.
            Game.Run(1.1f);
            Assert.Equal(new[] { g2.RandomPoints[0].position, g2.BumpPoints[0].position }, Live());

            Call(g2.NextTrigger, "OnTriggerEnter", (Collider)null);
            // Two more next triggers wrap GroundIndex back to 0; ground 0 is moved to z 300 and
            // its trigger re-enabled for reuse.
            Call(stage.Grounds[1].NextTrigger, "OnTriggerEnter", (Collider)null);
            Assert.Equal(0, stage.GroundIndex);
            Assert.Equal(new Vector3(0, 0, 300), g0.transform.position);
            Assert.True(g0.NextTrigger.GetComponent<Collider>().enabled);
        }

        [Fact]
        public void CamFollowTracksTheCarAndBlendsBetweenFightRestAndFocusViews()
        {
            Game.Boot();
            CamFollow follow = CamRig();
            Transform cam = follow.transform, car = new GameObject("Car").transform;
            car.position = new Vector3(3, 0, 20);
            follow.SetMainCar(car);
            Assert.Equal(car.position, cam.parent.position);

            car.position = new Vector3(3, 0, 40);
            // The root snaps to the car at (3,0,40), so the camera lands at (3,0,40)+(0,5,-10) =
            // (3,5,30) after one step.
            Game.Run(Game.Step);
            Near(new Vector3(3, 5, 30), cam.position);

            Game.Send(LogicEvent.SetRestCam);
            Game.Run(0.5f);
            Near(follow.CamFast.position, cam.position);
            // 40 is CamFast's field of view; the main camera takes it over together with the pose.
            Assert.Equal(40, follow._mainCam.fieldOfView, 2);

            Game.Send(LogicEvent.SetFightCam);
            Game.Run(0.5f);
            Near(follow.CamRecord.position, cam.position);
            // CamRecord's camera keeps Unity's default field of view of 60, which the fight view
            // restores.
            Assert.Equal(60, follow._mainCam.fieldOfView, 2);

            Transform enemy = new GameObject("Enemy").transform;
            enemy.position = new Vector3(3, 0, 80);
            float far = Vector3.Distance(cam.position, enemy.position);
            Game.Send(LogicEvent.StartFocusRollover, enemy);
            Game.Run(0.5f);
            // The focus slow motion follows the flat curve, so time scale holds at 0.2 while the
            // camera closes in on the enemy.
            Assert.Equal(0.2f, Time.timeScale, 3);
            Assert.True(Vector3.Distance(cam.position, enemy.position) < far - 1);

            // Six seconds is far past FocusFullTime of 1, so focus has ended, time scale is back
            // to 1 and the camera has returned to the fight pose.
            Game.Run(6);
            Assert.Equal(1, Time.timeScale);
            Near(follow.CamRecord.position, cam.position);
        }

        [Fact]
        public void SmallBehavioursScrollUvTurnAndFaceTheCamera()
        {
            EngineLoop.Reset();
            var uv = new GameObject("Road").AddComponent<UVAnim>();
            uv.UVSpeed = new Vector2(0.1f, 0.2f);
            Renderer r = uv.gameObject.AddComponent<Renderer>();
            r.material.mainTextureOffset = new Vector2(0.5f, 0);
            var rot = new GameObject("Coin").AddComponent<AutoRotate>();
            rot.rotateDir = Vector3.up;
            rot.rotateSpeed = 10;
            var board = new GameObject("Board").AddComponent<BoardUI>();
            for (int i = 0; i < 3; i++)
            {
                EngineLoop.Frame(0.1f);
            }
            // Each value is the start plus three times its speed: 0.5+3×0.1 = 0.8, 3×0.2 = 0.6,
            // and 3×10 = 30 degrees below.
            Assert.Equal(0.8f, r.material.mainTextureOffset.x, 4);
            Assert.Equal(0.6f, r.material.mainTextureOffset.y, 4);
            Assert.Equal(30, rot.transform.eulerAngles.y, 2);
            // With no MainCamera in the scene yet, the board keeps its initial rotation.
            Assert.Equal(Quaternion.identity, board.transform.rotation);

            var camObj = new GameObject("Cam") { tag = "MainCamera" };
            camObj.AddComponent<Camera>();
            camObj.transform.position = new Vector3(10, 0, 0);
            EngineLoop.Frame(0.1f);
            // Once a camera tagged MainCamera stands at (10,0,0), the board at the origin turns
            // its forward toward it.
            Near(Vector3.right, board.transform.forward);
        }

        [Fact]
        public void DebugPanelsCountFpsOnlyInDebugAndKeepTheLastCarSamples()
        {
            EngineLoop.Reset();
            var quiet = new GameObject("Fps").AddComponent<FpsUI>();
            EngineLoop.Frame(0.04f);
            // This FpsUI is created while IsDebug is still false, so it disables itself on the
            // first frame.
            Assert.False(quiet.enabled);
            GameConstants.IsDebug = true;
            var fps = new GameObject("Fps").AddComponent<FpsUI>();
            var ctrl = new GameObject("Car").AddComponent<CarController>();
            ctrl.Wheels = new List<CarWheel>();
            ctrl.Rb = ctrl.gameObject.AddComponent<Rigidbody>();
            var panel = new GameObject("Panel").AddComponent<CarPanel>();
            panel.Controller = ctrl;
            for (int i = 1; i <= 12; i++)
            {
                ctrl.Rb.velocity = new Vector3(0, 0, i);
                EngineLoop.Frame(0.04f);
            }
            // The static flag is reset before the asserts so a failure cannot leave debug mode on
            // for other tests.
            GameConstants.IsDebug = false;
            // Twelve frames of 0.04 s each give 1/0.04 = 25 fps.
            Assert.Equal(25, Field<float>(fps, "fps"), 2);
            // Speeds 1 to 12 were sampled but only the last ten, 3 to 12, are kept.
            Assert.Equal(Enumerable.Range(3, 10).Select(i => (float)i), Field<List<float>>(panel, "SpeedData"));
        }
    }
}
