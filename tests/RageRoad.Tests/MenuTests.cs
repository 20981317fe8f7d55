/*
 * Covers the main menu and the views around it: the stage list and red points, the panel buttons,
 * the home, settings and quit views, the rate prompt, the back key and tips. Ui holds shared
 * helpers. ShowMainMenu sends the same event the fight state sends, and Items reads a list's
 * entries as their view type; the gun tests use Items too. The rate prompt test sets an SDK answer
 * in WJUtils.Answers and clears it in finally, so the answer never reaches other tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Fight;
using EvtaLio.RageRoad.UI.MainMenu;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace RageRoad.Tests
{
    internal static class Ui
    {
        // FightState.ShowMainMenu's arguments; it sends them once the chapter scene (engine content) has loaded.
        public static MainMenuFrame ShowMainMenu()
        {
            // The handler keeps the FightData carried by RefreshFightData, which
            // PlayerReloadChanged triggers, so the menu gets that same object.
            FightData data = null;
            EventSys.Instance.AddHandler(ViewEvent.RefreshFightData, (p1, p2) => data = p1 as FightData);
            Game.Send(LogicEvent.PlayerReloadChanged);
            var r = RecordMgr.Instance;
            // The gun, avatar and stage records are passed so the menu can show their state and
            // red points.
            Game.Send(ViewEvent.ShowMainMenu, data, new List<IRecordData> { r.GunData, r.AvatarData, r.StageData });
            return Game.View<MainMenuFrame>();
        }

        /// <summary>
        /// Each child of the list is cast to T through object, so a child of another type throws.
        /// </summary>
        public static T[] Items<T>(GList list) => Enumerable.Range(0, list.numChildren).Select(i => (T)(object)list.GetChildAt(i)).ToArray();
    }

    public class MenuTests
    {
        /// <summary>
        /// Each stage entry is given as "state/type", for example "now/boss".
        /// </summary>
        static string[] Stages(MainMenuFrame f) => Ui.Items<comLevel>(f.panelLv.listStage).Select(l => l.ctlState.selectedPage + "/" + l.ctlType.selectedPage).ToArray();

        [Fact]
        public void MainMenuShowsChapterStagesRedPointsAndOpensItsPanels()
        {
            FightWorld.Build();
            // All guns are granted first, so the guns button counts three new guns.
            Game.Send(InputEvent.GmClickGun);
            var f = Ui.ShowMainMenu();

            Assert.Equal("1", f.numLv.text);
            Assert.Equal("Tex/Stage/chapter_1", f.panelLv.chapterNow.url);
            Assert.Equal("Tex/Stage/chapter_2", f.panelLv.chapterNext.url);
            // Chapter 1 has three stages: the first is current and the third is the boss.
            Assert.Equal(new[] { "now/normal", "normal/normal", "normal/boss" }, Stages(f));
            Assert.Equal("hide", f.ctlExtend.selectedPage);
            Assert.Equal(("show", "3"), (f.btnGuns.ctlTip.selectedPage, f.btnGuns.textRedCount.text));
            Assert.Equal("hide", f.btnLook.ctlTip.selectedPage);
            // An ad head avatar turns on the look button's red point with a count of 1.
            Game.Send(LogicEvent.AddAdAvatar, AvatarType.Head, AvatarHeadTableData.Dic[2]);
            Assert.Equal(("show", "1"), (f.btnLook.ctlTip.selectedPage, f.btnLook.textRedCount.text));

            Game.Click(f.btnGuns);
            Assert.NotNull(Game.View<GunsFrame>());
            Game.Click(f.btnSetting);
            Assert.NotNull(Game.View<SettingFrame>());
            Game.Click(f.btnLook);
            Assert.NotNull(Game.View<AvatarFrame>());
            // Play starts the fight and closes the main menu.
            Game.Click(f.btnPlay);
            Assert.NotNull(Game.View<FightFrame>());
            Assert.Null(Game.View<MainMenuFrame>());
        }

        [Fact]
        public void MainMenuStateShowsTheSavedStageAndLetsGoOfPlayWhenItLeaves()
        {
            FightWorld.Build();
            Game.Send(LogicEvent.ChangeState, typeof(MainMenuState));
            Assert.Equal("1", Game.View<MainMenuFrame>().numLv.text);

            var states = new List<object>();
            // The handler is added after the menu opens, so it records only the later state
            // changes.
            EventSys.Instance.AddHandler(LogicEvent.ChangeState, (p1, p2) => states.Add(p1));
            Game.Send(LogicEvent.ChangeState, typeof(LoadState));
            // After the change to LoadState, Play is ignored and no further change is recorded.
            Game.Send(InputEvent.ClickPlay);
            Assert.Equal(new object[] { typeof(LoadState) }, states);
        }

        [Fact]
        public void MainMenuFollowsTheStageRecordToTheLastChapterAndItsLastWin()
        {
            Game.Boot();
            var f = Ui.ShowMainMenu();
            // Stage 6 is the boss of chapter 2, the last chapter, so the next-chapter slot shows
            // the final icon.
            Game.Send(InputEvent.GmChangeStage, 6);

            Assert.Equal("Tex/Stage/chapter_2", f.panelLv.chapterNow.url);
            Assert.Equal("Tex/Stage/icon_final", f.panelLv.chapterNext.url);
            Assert.Equal(new[] { "passed/normal", "passed/normal", "now/boss" }, Stages(f));
            Assert.Equal("normal", f.ctlState.selectedPage);

            // Winning the last stage keeps stage 6 and switches the menu to its "last" state.
            Game.Send(LogicEvent.StageWin);
            Assert.Equal(6, RecordMgr.Instance.StageData.NowStageId);
            Assert.Equal("last", f.ctlState.selectedPage);
        }

        [Fact]
        public void HomePanelOpensFromTheMainMenuAndItsBackButtonClosesIt()
        {
            Game.Boot();
            Game.Click(Ui.ShowMainMenu().btnHome);
            var home = Game.View<HomeFrame>();

            Game.Click(home.btnBack);
            Assert.False(home.visible);
        }

        [Fact]
        public void MoreGamesButtonAsksTheSdkForItsPage()
        {
            Game.Boot();
            var f = Ui.ShowMainMenu();

            // The button's SDK call is logged with action 7000.
            Assert.Contains("WJUtils CallAction_Void: 7000", Game.Logged(() => Game.Click(f.btnMore)));
        }

        [Fact]
        public void RatePromptOnTheMainMenuPaysCoinsOnlyAfterALongEnoughStoreVisit()
        {
            Game.Boot();
            // Answer 148 tells the prompt to show its button with a one-second close countdown.
            WJUtils.Answers[148] = "{\"ifButtShow\":true,\"buttCloseCountdown\":1}";
            try
            {
                // The canvas prefab holds the prompt and its buttons; the main menu takes it from the pool.
                var go = PoolSys.Instance.CreateResource("FiveStarRate/FiveStarCanvas");
                // The copy is kept inactive while its parts are added, then returned to the pool
                // so the menu picks up this copy.
                go.SetActive(false);
                var rate = go.AddComponent<FiveStarRate>();
                rate.jiangliNum = go.AddComponent<Text>();
                rate.open = new GameObject("open").AddComponent<Button>();
                rate.close = new GameObject("close").AddComponent<Button>();
                PoolSys.Instance.Recycling("FiveStarRate/FiveStarCanvas", go);
                Ui.ShowMainMenu();
                // After half a second the prompt has grown to full scale and shows a reward of
                // 300.
                Game.Run(0.5f);
                Assert.Equal(Vector3.one, go.transform.localScale);
                Assert.Equal("300", rate.jiangliNum.text);

                // Opening the store is logged.
                Assert.Contains("market://", Game.Logged(() => rate.open.onClick.Invoke()));
                // Three seconds away pays nothing. That visit is then used up, so ten more seconds
                // away without a new open pays nothing either.
                Away(rate, 3);
                Assert.Equal(0, RecordMgr.Instance.GamerData.Golds);
                Away(rate, 10);
                Assert.Equal(0, RecordMgr.Instance.GamerData.Golds);

                // Opening again and staying away ten seconds pays 300 gold. After one step the
                // canvas is destroyed, which Unity's == null reports.
                rate.open.onClick.Invoke();
                Away(rate, 10);
                Game.Run(Game.Step);
                Assert.Equal(300, RecordMgr.Instance.GamerData.Golds);
                Assert.True(go == null);
            }
            finally
            {
                WJUtils.Answers.Clear();
            }
        }

        /// <summary>
        /// Backdates the saved leave time between pause and resume, so the resume sees an absence
        /// of the given number of seconds.
        /// </summary>
        static void Away(FiveStarRate rate, int seconds)
        {
            rate.OnApplicationPause(true);
            PlayerPrefs.SetString("FiveStartRewardTime", DateTime.Now.AddSeconds(-seconds).ToString());
            rate.OnApplicationPause(false);
        }

        /// <summary>
        /// One step lets the game handle the key press.
        /// </summary>
        static void Back()
        {
            UnityEngine.Input.PressKey(KeyCode.Escape);
            Game.Run(Game.Step);
        }

        [Fact]
        public void BackKeyPausesTheFightUnderTheQuitDialogWhichResumesOrQuits()
        {
            Game.Boot();
            Back();
            var q = Game.View<QuitFrame>();
            float t = TimerSys.Instance.time;
            // A second back press keeps the fight paused: a second of running leaves TimerSys time
            // unchanged and physics off.
            Back();
            Game.Run(1f);
            Assert.Equal(t, TimerSys.Instance.time);
            Assert.False(Physics.autoSimulation);

            // Resume hides the dialog, turns physics back on and lets time run again.
            Game.Click(q.btnResume);
            Assert.False(q.visible);
            Assert.True(Physics.autoSimulation);
            Game.Run(1f);
            Assert.True(TimerSys.Instance.time > t + 0.9f);
            // A pause event stops time in the same way until FightPauseResume.
            Game.Send(InputEvent.FightPause, false);
            t = TimerSys.Instance.time;
            Game.Run(1f);
            Assert.Equal(t, TimerSys.Instance.time);
            Game.Send(InputEvent.FightPauseResume);
            Back();
            // Home in the quit dialog quits the application.
            Assert.Contains("Application.Quit", Game.Logged(() => Game.Click(q.btnHome)));
        }

        [Fact]
        public void TipShowsTheTextOfItsTypeUntilItsAnimationEnds()
        {
            Game.Boot();
            Game.Send(ViewEvent.ShowTipView, TipType.NetError);
            var tip = Game.View<TipFrame>();
            Assert.Equal("No network. Please try again later.", tip.title.text);

            Game.Run(0.6f);
            // The second tip at 0.6 s replaces the text and restarts the animation. At 1.2 s it
            // still shows, though the first tip's animation, at most 1.1 s long, would have ended
            // by then, and it hides by 1.7 s.
            Game.Send(ViewEvent.ShowTipView, TipType.NoChapter);
            Assert.Equal("No chapter holds this stage.", tip.title.text);
            Game.Run(0.6f);
            Assert.True(tip.visible);
            Game.Run(0.5f);
            Assert.False(tip.visible);
        }
    }
}
