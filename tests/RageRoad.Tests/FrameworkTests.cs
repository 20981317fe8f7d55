/*
 * Tests the framework singletons: event dispatch, timers and time scale, the object pool, view
 * focus, and the switch of config folders for group B. Each test boots the game afresh with
 * Game.Boot, then calls one system directly or through events, stepping frames with Game.Run where
 * time matters. Probe is a view that only counts focus calls, so the focus order ViewSys keeps can
 * be read off its two counters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// Loads the MainMenu package's TipFrame with the given sort order. Init only prepares it,
        /// and the focus callbacks add to the counters.
        /// </summary>
        class Probe : BaseView
        {
            public int Gets, Losts;

            public Probe(int order)
            {
                PackagePath = "UI";
                packageName = "MainMenu";
                frameName = "TipFrame";
                SortOrder = order;
            }

            public override void Init() => Prepare();
            public override void OnGetFocus() => Gets++;
            public override void OnLostFocus() => Losts++;
        }

        [Fact]
        public void EventSysCallsEachHandlerOnceInOrderUntilRemoved()
        {
            Game.Boot();
            var calls = new List<string>();
            // a records both parameters; b records a constant.
            EventSys.GameEventHandler a = (p1, p2) => calls.Add("a" + p1 + p2), b = (p1, p2) => calls.Add("b");
            EventSys.Instance.AddHandler(NetEvent.CreatePlayerDatas, a);
            EventSys.Instance.AddHandler(NetEvent.CreatePlayerDatas, b);
            // a is added twice yet runs once in the first send (a12, b). After one removal it is
            // gone: the second send gives only b.
            EventSys.Instance.AddHandler(NetEvent.CreatePlayerDatas, a);
            EventSys.Instance.SendEvent(NetEvent.CreatePlayerDatas, 1, 2);
            EventSys.Instance.RemoveHandler(NetEvent.CreatePlayerDatas, a);
            EventSys.Instance.SendEvent(NetEvent.CreatePlayerDatas);
            Assert.Equal(new[] { "a12", "b", "b" }, calls);

            // A handler that removes itself while its event is sent lets the later ones run.
            calls.Clear();
            EventSys.GameEventHandler once = null;
            // once removes itself while the event is being sent. The run still goes on to a, and
            // the next send skips once: b, once, a, then b, a.
            once = (p1, p2) => { calls.Add("once"); EventSys.Instance.RemoveHandler(NetEvent.CreatePlayerDatas, once); };
            EventSys.Instance.AddHandler(NetEvent.CreatePlayerDatas, once);
            EventSys.Instance.AddHandler(NetEvent.CreatePlayerDatas, a);
            EventSys.Instance.SendEvent(NetEvent.CreatePlayerDatas);
            EventSys.Instance.SendEvent(NetEvent.CreatePlayerDatas);
            Assert.Equal(new[] { "b", "once", "a", "b", "a" }, calls);
        }

        [Fact]
        public void TimersFireAfterEachDelayNestedPausesHoldThemAndScaleFollowsItsCurve()
        {
            Game.Boot();
            var ticks = new List<int>();
            int free = 0;
            bool done = false;
            // Ticks every second, three times, then calls done. The second timer named "t" never
            // adds -1, so a name already in use keeps its first timer.
            Game.Send(LogicEvent.RegistTimerEvent, new TimerEvent("t", 1, 3, (t, n, p) => ticks.Add(n), p => done = true));
            // The false argument lets this timer keep counting through pauses; it reaches 3 while
            // the others are frozen.
            Game.Send(LogicEvent.RegistTimerEvent, new TimerEvent("free", 1, 99, (t, n, p) => free = n, null, false));
            Game.Send(LogicEvent.RegistTimerEvent, new TimerEvent("t", 0, 1, (t, n, p) => ticks.Add(-1), null));
            Game.Run(1.2f);
            Assert.Equal(new[] { 1 }, ticks);

            Game.Send(LogicEvent.TimerPause);
            // Pauses nest: after one resume, another second of frames leaves TimerSys.time
            // unchanged, and only the second resume starts it again.
            Game.Send(LogicEvent.TimerPause);
            float frozen = TimerSys.Instance.time;
            Game.Run(2f);
            Game.Send(LogicEvent.TimerResume);
            Game.Run(1f);
            Assert.Equal(frozen, TimerSys.Instance.time);
            Assert.Equal(new[] { 1 }, ticks);
            Assert.True(free >= 3);

            Game.Send(LogicEvent.TimerResume);
            Game.Send(LogicEvent.UnRegistTimerEvent, "free");
            int freeAtStop = free;
            Assert.Equal(new[] { 1 }, ticks);
            Game.Run(2f);
            // Two more seconds of running time add ticks 2 and 3, and the timer ends by calling
            // done. The unregistered "free" stays where it stopped.
            Assert.Equal(new[] { 1, 2, 3 }, ticks);
            Assert.True(done);
            Assert.Equal(freeAtStop, free);

            float fixedStep = Time.fixedDeltaTime;
            var half = new AnimationCurve(new Keyframe(0, 0.5f), new Keyframe(1, 0.5f));
            // A curve held at 0.5 over 1 second halves both timeScale and the fixed step.
            Game.Send(LogicEvent.TimerScale, half, 1f);
            Assert.Equal(0.5f, Time.timeScale);
            Assert.Equal(fixedStep / 2, Time.fixedDeltaTime);
            // A second slow motion during the first ends on the unscaled step too.
            Game.Send(LogicEvent.TimerScale, half, 1f);
            // After 1.1 s both slow motions have ended, and scale and fixed step are back at their
            // unscaled values.
            Game.Run(1.1f);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(fixedStep, Time.fixedDeltaTime);
        }

        [Fact]
        public void PoolReusesRecycledObjectsGrowsWhenAllAreBusyAndDestroysStrangers()
        {
            Game.Boot();
            PoolSys pool = PoolSys.Instance;
            // Prepared with one instance, so the second CreateResource has to make another one
            // rather than hand back the busy first.
            pool.Prepare("Fx/Spark", 1);
            GameObject first = pool.CreateResource("Fx/Spark");
            Assert.Equal("Spark(Clone)_0", first.name);
            Assert.True(first.activeSelf);
            GameObject second = pool.CreateResource("Fx/Spark");
            Assert.NotSame(first, second);

            pool.Recycling("Fx/Spark", first);
            Assert.False(first.activeSelf);
            // A recycled object is switched off, and the next request for its path hands it back.
            Assert.Same(first, pool.CreateResource("Fx/Spark"));
            pool.RecyclingAll();
            Assert.False(second.activeSelf);
            // RecyclingAll switches off every object handed out, so the first one comes back
            // again.
            Assert.Same(first, pool.CreateResource("Fx/Spark"));

            var stranger = new GameObject("Stranger");
            // Recycling under a path the pool did not make this object for destroys it. Unity
            // destroys objects at the end of a frame, and its == then compares a destroyed object
            // equal to null.
            pool.Recycling("Fx/Other", stranger);
            Game.Run(Game.Step);
            Assert.True(stranger == null);
        }

        [Fact]
        public void ViewFocusGoesToTheHighestSortingOrderShownAndBackWhenItHides()
        {
            Game.Boot();
            // Focus goes to the shown view with the higher order: 300 is above 200.
            Probe low = new Probe(200), high = new Probe(300);
            ViewSys.Instance.RegistView(ViewType.Home, low);
            ViewSys.Instance.RegistView(ViewType.Quit, high);
            ViewSys.Instance.ShowView(ViewType.Home);
            ViewSys.Instance.ShowView(ViewType.Quit);
            ViewSys.Instance.ShowView(ViewType.Home);
            // Showing Home a second time while Quit is up changes nothing: Home keeps 1 get and 1
            // loss, Quit 1 get.
            Assert.Equal((1, 1, 1, 0), (low.Gets, low.Losts, high.Gets, high.Losts));

            ViewSys.Instance.HideView(ViewType.Quit);
            Assert.Equal((2, 1), (low.Gets, high.Losts));
            Assert.False(ViewSys.Instance.IsViewShowing(ViewType.Quit));

            var old = low.InsObj;
            ViewSys.Instance.DestroyView(ViewType.Home);
            ViewSys.Instance.ShowView(ViewType.Home);
            // After DestroyView, ShowView makes a new instance object and Home is focused again.
            Assert.NotSame(old, low.InsObj);
            Assert.True(ViewSys.Instance.IsViewShowing(ViewType.Home));
            Assert.Equal((3, 1), (low.Gets, high.Gets));

            // Destroying the focused view hands focus down, and a destroyed view never takes it back.
            ViewSys.Instance.ShowView(ViewType.Quit);
            ViewSys.Instance.DestroyView(ViewType.Quit);
            // Destroying the focused Quit gives focus back to Home (4th get) and counts a loss for
            // Quit.
            Assert.Equal((4, 2, 2), (low.Gets, high.Gets, high.Losts));
            ViewSys.Instance.ShowView(ViewType.Quit);
            ViewSys.Instance.DestroyView(ViewType.Home);
            ViewSys.Instance.HideView(ViewType.Quit);
            // Home was destroyed, so hiding Quit gives it no focus: its count stays 4.
            Assert.Equal((4, 3), (low.Gets, high.Gets));
            Assert.False(ViewSys.Instance.IsViewShowing(ViewType.Home));
        }

        [Fact]
        public void ConfigTablesComeFromConfigsbForGroupB()
        {
            Game.Boot();
            // A fresh temp folder holds both config groups, each with a one-row text table whose
            // value names its own folder.
            string dir = Path.Combine(Path.GetTempPath(), "rageroad-ab-" + Guid.NewGuid().ToString("N"));
            foreach (string g in new[] { "configs", "configsb" })
            {
                Directory.CreateDirectory(Path.Combine(dir, g));
                File.WriteAllText(Path.Combine(dir, g, "TextTableData.json"), "{\"Arr\":[{\"Id\":2,\"Value\":\"" + g + "\"}]}");
            }
            string path = FrameworkConstants.AssetBundlePath;
            // AssetBundlePath is static and shared by the later tests in this process, so it is
            // put back in finally even when an assert fails.
            FrameworkConstants.AssetBundlePath = dir + "/";
            try
            {
                GmFrame gm = Game.OpenGm();
                // The GM frame's button switches the A/B group; a second click switches it back.
                Game.Click(gm.btnChangeABType);
                Assert.Equal("B", gm.ctlABType.selectedPage);
                ConfigDataMgr.Instance.Load<TextTableData>();
                Assert.Equal("configsb", GameUtil.GetText(2));

                Game.Click(gm.btnChangeABType);
                ConfigDataMgr.Instance.Load<TextTableData>();
                Assert.Equal("configs", GameUtil.GetText(2));
            }
            finally
            {
                FrameworkConstants.AssetBundlePath = path;
            }
        }
    }
}
