/*
 * Tests the lose screen and what follows it: restart, back, skip, the trial gun offer and the
 * pause menu. Lose builds a world, switches stage with the GM stage event and loses at once with
 * the GM lose; Replay waits for the hero to drive out through FightWinTests.HeroOut, presses Play
 * on the main menu and loses again. Stage progress, trial counts and gold are read from
 * RecordMgr's StageData and GamerData, and the frames are read from what is on screen.
 */
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Fight;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class FightLoseTests
    {
        // The GM stage change plays the stage at once; the GM lose hits the hero for 100.
        static FightData Lose(int stageId)
        {
            var d = FightWorld.Build();
            Game.Send(InputEvent.GmChangeStage, stageId);
            Game.Send(InputEvent.GmFightLose);
            return d;
        }

        static void Replay(FightData d)
        {
            // The main menu, and with it the Play button, is only on screen after the hero has
            // driven out.
            FightWinTests.HeroOut(d);
            Game.Click(Game.View<MainMenuFrame>().btnPlay);
            Game.Send(InputEvent.GmFightLose);
        }

        [Fact]
        public void KilledHeroGetsTheLoseScreenWithItsStageAndTheTrialGun()
        {
            var d = Lose(2);

            Assert.Equal(ActorState.Dead, d.logicHero.State);
            var l = Game.View<FightLoseFrame>();
            Assert.Equal("2", l.textLv.text);
            // On stage 2 the frame shows the level number, the normal page with layout A, and gun
            // 4's icon as the trial gun.
            Assert.Equal(("normal", "A"), (l.ctlType.selectedPage, l.ctlABType.selectedPage));
            Assert.Equal("Tex/Guns/gun_04", l.icon.url);
        }

        [Fact]
        public void FirstStageCannotBeLostAndABossOffersTheBetterTrialGunOnItsFirstTwoTries()
        {
            // On stage 1 the GM lose leaves the hero alive and opens no lose frame.
            var d = Lose(1);
            Assert.Null(Game.View<FightLoseFrame>());
            Assert.NotEqual(ActorState.Dead, d.logicHero.State);

            Game.Send(InputEvent.GmChangeStage, 3);
            // A fight count of 1 on stage 3 gets the freeTrial page.
            RecordMgr.Instance.StageData.NowStageFightCount = 1;
            Game.Send(InputEvent.GmFightLose);
            Assert.Equal("freeTrial", Game.View<FightLoseFrame>().ctlType.selectedPage);
            // From a fight count of 2 the frame falls back to the normal page.
            RecordMgr.Instance.StageData.NowStageFightCount = 2;
            Game.Send(InputEvent.GmFightLose);
            Assert.Equal("normal", Game.View<FightLoseFrame>().ctlType.selectedPage);
            RecordMgr.Instance.StageData.NowStageFightCount = 0;
            // With gun 4, the trial gun, already held, the count of 0 still gives the normal page.
            RecordMgr.Instance.GunData.NowGunId = 4;
            Game.Send(InputEvent.GmFightLose);
            Assert.Equal("normal", Game.View<FightLoseFrame>().ctlType.selectedPage);
        }

        [Fact]
        public void RestartReloadsTheChapterRevivesTheHeroAndTheStoppedCarBringsTheMainMenu()
        {
            string scene = null;
            var d = Lose(2);
            EventSys.Instance.AddHandler(LogicEvent.SceneLoadStart, (p1, p2) => scene = p1 as string);

            // Restart closes the frame and raises SceneLoadStart for Chapter1, leaving the fight
            // lost and the hero resting.
            Game.Click(Game.View<FightLoseFrame>().btnRestart);

            Assert.Null(Game.View<FightLoseFrame>());
            Assert.Equal("Chapter1", scene);
            Assert.Equal((FightResult.Lose, ActorState.Rest), (d.Result, d.logicHero.State));
            FightWinTests.HeroOut(d);
            Assert.NotNull(Game.View<MainMenuFrame>());
            // Restarting does not move the stage on: the record is still on stage 2.
            Assert.Equal(2, RecordMgr.Instance.StageData.NowStageId);

            Game.Click(Game.View<MainMenuFrame>().btnPlay);
            Game.Send(InputEvent.GmFightLose);
            // Back also closes the frame and leaves the hero resting.
            Game.Click(Game.View<FightLoseFrame>().btnBack);
            Assert.Null(Game.View<FightLoseFrame>());
            Assert.Equal(ActorState.Rest, d.logicHero.State);
        }

        [Fact]
        public void SkipWinsTheStageWithoutPlayingItAndEndsOnTheMainMenu()
        {
            var d = Lose(2);
            int reward = d.StageInfo.Reward;

            Game.Click(Game.View<FightLoseFrame>().btnSkip);

            Assert.Null(Game.View<FightLoseFrame>());
            // Skip marks the fight as skipped and moves both the fight's stage info and the record
            // on to stage 3, with stage box progress at 34.
            Assert.Equal((FightResult.Skip, 3), (d.Result, d.StageInfo.Id));
            Assert.Equal((3, 34), (RecordMgr.Instance.StageData.NowStageId, RecordMgr.Instance.StageData.StageBoxProgress));
            // The gold equals stage 2's reward, so skipping pays the stage reward in full.
            Assert.Equal(reward, RecordMgr.Instance.GamerData.Golds);
            FightWinTests.HeroOut(d);
            Assert.NotNull(Game.View<MainMenuFrame>());
        }

        [Fact]
        public void TrialGunIsUsedForOneFightAfterItsAd()
        {
            var d = Lose(3);

            Game.Click(Game.View<FightLoseFrame>().btnTrial);

            var s = RecordMgr.Instance.StageData;
            // The trial ad leaves one free trial and marks the current stage as tried.
            Assert.Equal((1, true), (s.LeftFreeTrialCount, s.IsNowStageTried));
            Assert.Null(Game.View<FightLoseFrame>());
            Replay(d);
            // The next fight uses gun 4, and starting it uses up the trial.
            Assert.Equal(4, d.logicHero.Gun.Data.Id);
            Assert.Equal(0, s.LeftFreeTrialCount);
            Game.Click(Game.View<FightLoseFrame>().btnRestart);
            Replay(d);
            // After the restart the hero fights with gun 1 again.
            Assert.Equal(1, d.logicHero.Gun.Data.Id);
        }

        [Fact]
        public void PauseFreezesTheFightClockUntilResumeAndQuitEndsTheFight()
        {
            var d = FightWorld.Play();
            Game.Click(Game.View<FightFrame>().btnPause);
            float t = TimerSys.Instance.time;

            Game.Run(1.2f);

            // While paused, the timer clock stands still, physics stops simulating and no enemy
            // car appears in 1.2 seconds.
            Assert.Equal(t, TimerSys.Instance.time);
            Assert.False(Physics.autoSimulation);
            Assert.Empty(d.EData.EnemyCars);
            Game.Click(Game.View<FightPauseFrame>().btnResume);
            Assert.Null(Game.View<FightPauseFrame>());
            Game.Run(1.2f);
            Assert.True(TimerSys.Instance.time > t + 1);
            Assert.True(Physics.autoSimulation);
            // After resuming, the clock moves on and one car comes within 1.2 seconds.
            Assert.Single(d.EData.EnemyCars);

            Game.Click(Game.View<FightFrame>().btnPause);
            Game.Click(Game.View<FightPauseFrame>().btnHome);
            // Home from the pause menu ends the fight as lost, clears the cars, closes the fight
            // frame and lifts the pause.
            Assert.Equal(FightResult.Lose, d.Result);
            Assert.Empty(d.EData.EnemyCars);
            Assert.Null(Game.View<FightFrame>());
            Assert.False(TimerSys.Instance.isPausing);
            FightWinTests.HeroOut(d);
            Assert.NotNull(Game.View<MainMenuFrame>());

            Game.Click(Game.View<MainMenuFrame>().btnPlay);
            Game.Click(Game.View<FightFrame>().btnPause);
            // A new fight can be paused again.
            Assert.True(TimerSys.Instance.isPausing);
        }
    }
}
