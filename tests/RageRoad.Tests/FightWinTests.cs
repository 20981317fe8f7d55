/*
 * Drives a stage to a win through the game's event bus and checks the gold paid, the stage record,
 * the win screen and the box reward that follow. Each test builds a fight with FightWorld.Play,
 * sends GmFightWin, then calls HeroOut, because the win screen only appears once the hero is out
 * of the car. Gold and stage figures are read back live from RecordMgr.Instance. Win can seed the
 * box progress before the win, so the box tests can start from a chosen fill.
 */
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.Fight;
using EvtaLio.RageRoad.UI.Loading;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class FightWinTests
    {
        // The car brakes to a stop (no physics here: its speed is dropped), then the hero's jump-out animation state ends.
        internal static void HeroOut(FightData d)
        {
            d.HeroCar.Controller.Rb.velocity = Vector3.zero;
            // A frame runs between the stop and the animation end, and again after it, so
            // frame-driven logic sees each step in turn.
            Game.Run(Game.Step);
            // The state exit is called with a default AnimatorStateInfo and layer 0, so no real
            // animator has to reach the end of the clip.
            new HeroJumpOut().OnStateExit(d.Hero.Anim, default, 0);
            Game.Run(Game.Step);
        }

        /// <summary>
        /// Returns with the win screen of stage 1 showing. With the default of 0, the win leaves
        /// the box at 34. With 68 it reaches 102, enough to fill the box.
        /// </summary>
        static FightData Win(int boxProgress = 0)
        {
            var d = FightWorld.Play();
            // Written after Play and before the win, so GmFightWin adds its share on top of this
            // value.
            RecordMgr.Instance.StageData.StageBoxProgress = boxProgress;
            Game.Send(InputEvent.GmFightWin);
            HeroOut(d);
            return d;
        }

        /// <summary>
        /// Read on every use, so a value taken before a click can be compared with one taken after
        /// it.
        /// </summary>
        static int Golds => RecordMgr.Instance.GamerData.Golds;

        [Fact]
        public void WinPaysTheStageRewardMovesToTheNextStageAndShowsTheWinScreenOnceTheHeroIsOut()
        {
            var d = FightWorld.Play();
            // Runs past the first wave, which comes after one second, so there is an enemy car for
            // the win to clear and kills to count.
            Game.Run(1.2f);
            int reward = d.StageInfo.Reward;

            Game.Send(InputEvent.GmFightWin);

            var s = RecordMgr.Instance.StageData;
            Assert.InRange(reward, 50, 79);
            Assert.Equal(reward, Golds);
            // Winning stage 1 moves the record to chapter 1, stage 2, and adds 34 to box progress.
            // The fight count reads -1 here and becomes 0 once group B starts the next stage.
            Assert.Equal((1, 2, -1, 34), (s.NowChapterId, s.NowStageId, s.NowStageFightCount, s.StageBoxProgress));
            Assert.Equal(2, PlayerPrefs.GetInt("NowStageId"));
            Assert.Equal(FightResult.Win, d.Result);
            Assert.Empty(d.EData.EnemyCars);
            // Between the win and the hero leaving the car, neither the fight screen nor the win
            // screen is shown.
            Assert.Null(Game.View<FightFrame>());
            Assert.Null(Game.View<FightWinFrame>());

            HeroOut(d);

            var w = Game.View<FightWinFrame>();
            Assert.Null(Game.View<LoadingFrame>());
            // The level text shows 1, the stage just won, although the record already points at
            // stage 2.
            Assert.Equal("1", w.textLv.text);
            Assert.Equal("+" + d.KilledCount, w.comResult.numKilled.text);
            Assert.True(d.KilledCount > 0);
            Assert.Equal("+" + reward, w.comResult.numGold.text);
            // "normal" is the page for any stage but the last; the chapter test below expects
            // "last" on stage 6.
            Assert.Equal("normal", w.ctlState.selectedPage);
            Assert.True(w.comBox.visible);
            Assert.Equal(34, w.comBox.value);
        }

        [Fact]
        public void TripleRewardPaysThreeTimesMoreAndNextLeadsToTheMainMenuOnTheNextStage()
        {
            var d = Win();
            int reward = d.StageInfo.Reward;
            var w = Game.View<FightWinFrame>();

            // The reward was paid once at the win, so this adds three more. For a reward of 60: 60
            // + 180 = 240 = 4 × 60.
            Game.Click(w.btnMulti);

            Assert.Equal(reward * 4, Golds);
            Assert.False(w.btnMulti.visible);
            Assert.Equal("+" + reward * 4, w.comResult.numGold.text);
            Game.Click(w.btnNext);
            Assert.Null(Game.View<FightWinFrame>());
            Assert.NotNull(Game.View<MainMenuFrame>());
            // StageInfo moves on to stage 2 only when Next is clicked; the reward read above still
            // belonged to stage 1.
            Assert.Equal(2, d.StageInfo.Id);
        }

        [Fact]
        public void InGroupBNextPlaysTheNextStageAtOnce()
        {
            var d = Win();
            // The group is switched after the win, so only Next's behaviour differs from the test
            // above.
            AbTest.ChangeGroup();

            Game.Click(Game.View<FightWinFrame>().btnNext);

            Assert.NotNull(Game.View<FightFrame>());
            Assert.Null(Game.View<MainMenuFrame>());
            // The fight count goes from -1 after the win to 0 once the next stage starts.
            Assert.Equal((2, 0), (d.StageInfo.Id, RecordMgr.Instance.StageData.NowStageFightCount));
        }

        [Fact]
        public void BackAtAChaptersEndLoadsTheNextChapterAndLastOnTheLastStageStaysThere()
        {
            string scene = null;
            var d = FightWorld.Play();
            // The first parameter of SceneLoadStart is recorded as the scene name being loaded.
            EventSys.Instance.AddHandler(LogicEvent.SceneLoadStart, (p1, p2) => scene = p1 as string);
            // Stages 3 and 6 open the avatar shop before the win screen unless every part is owned.
            foreach (AvatarType t in System.Enum.GetValues(typeof(AvatarType)))
            {
                // Sent once for each AvatarType value.
                Game.Send(InputEvent.GmClickAvatar, t);
            }
            // Stage 3 ends chapter 1, so winning it and pressing Back moves to chapter 2, stage 4.
            Game.Send(InputEvent.GmChangeStage, 3);
            Game.Send(InputEvent.GmFightWin);
            HeroOut(d);

            Game.Click(Game.View<FightWinFrame>().btnBack);

            Assert.Equal("Chapter2", scene);
            Assert.Equal((2, 4), (d.ChapterInfo.Id, d.StageInfo.Id));
            // The loading screen stays up because the Chapter2 scene was only asked for, not
            // loaded.
            Assert.NotNull(Game.View<LoadingFrame>());

            // Stage 6 is the last stage, so the win screen shows the "last" page and its Last
            // button.
            Game.Send(InputEvent.GmChangeStage, 6);
            Game.Send(InputEvent.GmFightWin);
            HeroOut(d);
            var w = Game.View<FightWinFrame>();
            Assert.Equal("last", w.ctlState.selectedPage);
            Game.Click(w.btnLast);
            Assert.NotNull(Game.View<MainMenuFrame>());
            // Last leads to the main menu without moving on: the stage stays 6.
            Assert.Equal(6, d.StageInfo.Id);
        }

        [Fact]
        public void FullBoxOpensAfterItsAnimationAndItsAdGivesTheCoinsAndTheAvatarPart()
        {
            // 68 + 34 = 102 fills the box, so this win also prepares a box reward of two items:
            // coins and one avatar part.
            var d = Win(68);
            var box = d.BoxRewardData;
            string type = box.AvatarType.ToString();
            int rid = box.Config.Rid;
            var a = RecordMgr.Instance.AvatarData;
            Assert.Equal((68, 102, 2), (box.ProgressFrom, box.ProgressTo, box.ItemCount));
            Assert.InRange(box.CoinCount, 60, 110);
            // The part is put into the ad list at the win, before the box screen opens, and box
            // progress resets to 0.
            Assert.Contains(rid, a.AdAvatarIds[type]);
            Assert.Equal(0, RecordMgr.Instance.StageData.StageBoxProgress);
            // Next first waits for the box animation: the win screen stays up until a second of
            // frames has run.
            Game.Click(Game.View<FightWinFrame>().btnNext);
            Assert.NotNull(Game.View<FightWinFrame>());

            Game.Run(1f);

            Assert.Null(Game.View<FightWinFrame>());
            var v = Game.View<BoxRewardFrame>();
            // The reward list holds the coins first and the avatar part second.
            var coin = (btnBoxReward)v.listRewards.GetChildAt(0);
            var part = (btnBoxReward)v.listRewards.GetChildAt(1);
            Assert.Equal(("coin", "+" + box.CoinCount), (coin.ctlType.selectedPage, coin.title));
            Assert.Equal(("avatar", "Tex/Avatar/" + box.Config.Icon), (part.ctlType.selectedPage, part.icon));
            int gold = Golds;
            // The ad button pays the coins, moves the part from the ad list into the collected
            // list, wears it, and closes the box screen.
            Game.Click(v.btnAd);
            Assert.Equal(gold + box.CoinCount, Golds);
            Assert.Contains(rid, a.CollectedAvatarIds[type]);
            Assert.DoesNotContain(rid, a.AdAvatarIds[type]);
            Assert.Equal(rid, a.NowAvatarIds[type]);
            Assert.Null(Game.View<BoxRewardFrame>());
            Assert.False(Game.View<FightWinFrame>().comBox.visible);
        }

        [Fact]
        public void SkippedBoxPaysNothingKeepsThePartForAnAdAndReturnsToTheWinScreen()
        {
            var d = Win(68);
            Game.Run(1f);
            int gold = Golds;
            int rid = d.BoxRewardData.Config.Rid;
            string type = d.BoxRewardData.AvatarType.ToString();

            // Skip pays no coins and leaves the part in the ad list; the box counter on the win
            // screen is still hidden afterwards.
            Game.Click(Game.View<BoxRewardFrame>().btnSkip);

            Assert.Equal(gold, Golds);
            Assert.Contains(rid, RecordMgr.Instance.AvatarData.AdAvatarIds[type]);
            Assert.DoesNotContain(rid, RecordMgr.Instance.AvatarData.CollectedAvatarIds[type]);
            Assert.Null(Game.View<BoxRewardFrame>());
            Assert.False(Game.View<FightWinFrame>().comBox.visible);
        }
    }
}
