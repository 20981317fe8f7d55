/*
 * Drives the GM debug panel through its buttons and checks what they change: the records in
 * RecordMgr, the views that show them, and the AB-test group. Each test boots or builds a fight
 * world first, so the records start fresh. The panel then works on the shared RecordMgr.Instance.
 * The checks read both the record fields and the views that mirror them, such as the gold label in
 * TopFrame. The last test restarts without fresh data to show that the chosen group survives a
 * restart.
 */
using System.Linq;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Fight;
using EvtaLio.RageRoad.UI.MainMenu;
using Xunit;

namespace RageRoad.Tests
{
    public class GmTests
    {
        /// <summary>
        /// A property rather than a field, so every use reads the instance that is current after
        /// the latest boot.
        /// </summary>
        static RecordMgr R => RecordMgr.Instance;

        [Fact]
        public void GmPanelOpensWithTabAndItsRecordButtonsChangeTheRecords()
        {
            Game.Boot();
            var gm = Game.OpenGm();

            Game.Click(gm.btnCoins);
            Game.Click(gm.btnDiamonds);
            // Starting from fresh records at zero, each button leaves its balance at 100000, and
            // the gold label follows the record.
            Assert.Equal((100000, 100000), (R.GamerData.Golds, R.GamerData.Diamonds));
            Assert.Equal("100000", Game.View<TopFrame>().gold.numGold.text);
            Game.Click(gm.btnGuns);
            Assert.Equal(PlayerGunTableData.Arr.Select(g => g.Id), R.GunData.GunIds);
            // Cloth 2 is first put on the ad list, so the cloth button must both collect every
            // cloth (1, 2, 3) and take 2 off the ad list, while heads keep their single starting
            // entry.
            Game.Send(LogicEvent.AddAdAvatar, AvatarType.Cloth, AvatarClothTableData.Dic[2]);
            Game.Click(gm.btnCloth);
            Assert.Equal(new[] { 1, 2, 3 }, R.AvatarData.CollectedAvatarIds["Cloth"]);
            Assert.Empty(R.AvatarData.AdAvatarIds["Cloth"]);
            Assert.Single(R.AvatarData.CollectedAvatarIds["Head"]);
            // Only the enemy flag turns on; the hero flag stays false, and the button's selected
            // state mirrors the record.
            Game.Click(gm.btnDisableEnemyBullet);
            Assert.Equal((true, false), (R.GmData.DisableEnemyBullet, R.GmData.DisableHeroBullet));
            Assert.True(gm.btnDisableEnemyBullet.selected);
            Game.Click(gm.btnTip1);
            Assert.Equal("No network. Please try again later.", Game.View<TipFrame>().title.text);

            // Clear undoes each earlier change: gold goes to 0, guns go back to the single
            // starting gun, the enemy-bullet flag and its button go off, and the label reads "0".
            Game.Click(gm.btnClear);
            Assert.Equal((0, 1, false), (R.GamerData.Golds, R.GunData.GunIds.Count, R.GmData.DisableEnemyBullet));
            Assert.False(gm.btnDisableEnemyBullet.selected);
            Assert.Equal("0", Game.View<TopFrame>().gold.numGold.text);
            Game.Click(gm.btnClose);
            Assert.False(gm.visible);
        }

        [Fact]
        public void GmChangeStageMovesToAKnownStageAndTipsOnAnUnknownOne()
        {
            var data = FightWorld.Build();
            var gm = Game.OpenGm();

            // Stage 5 lies in chapter 2, whose scene the build lacks; the failed load is only
            // logged, and the record still moves to chapter 2, stage 5.
            gm.numStage.text = "5";
            string log = Game.Logged(() =>
            {
                Game.Click(gm.btnSkipStage);
                Game.Run(Game.Step);
            });
            Assert.Contains("The scene 'Chapter2' is not part of this build", log);
            Assert.Equal((2, 5), (R.StageData.NowChapterId, R.StageData.NowStageId));
            // An unknown stage shows a tip and leaves the record at stage 5.
            gm.numStage.text = "99";
            Game.Click(gm.btnSkipStage);
            Assert.Equal("This stage does not exist.", Game.View<TipFrame>().title.text);
            Assert.Equal(5, R.StageData.NowStageId);
            // A stage of the chapter in play starts the fight at once: the hero jumps in.
            gm.numStage.text = "4";
            Game.Click(gm.btnSkipStage);
            Assert.Equal((4, 4), (R.StageData.NowStageId, data.StageInfo.Id));
            Assert.NotNull(Game.View<FightFrame>());
        }

        [Fact]
        public void GmOpensTheGunShopAndTheStageBox()
        {
            Game.Boot();
            // Opening the gun shop closes the GM panel, so the panel is opened again before its
            // stage box button is used.
            Game.Click(Game.OpenGm().btnGunShop);
            Assert.Null(Game.View<GmFrame>());
            Assert.NotNull(Game.View<GunShopFrame>());
            Game.Click(Game.OpenGm().btnStageBox);
            Assert.NotNull(Game.View<BoxRewardFrame>());
            // The stage box button fills the box progress to 100 and shows the box reward view.
            Assert.Equal(100, R.StageData.StageBoxProgress);
        }

        [Fact]
        public void GmAbGroupSwitchesAndIsKeptByTheNextStart()
        {
            Game.Boot();
            var gm = Game.OpenGm();
            // Fresh records start in group A.
            Assert.Equal("A", gm.ctlABType.selectedPage);

            Game.Click(gm.btnChangeABType);
            Assert.Equal("B", gm.ctlABType.selectedPage);
            Assert.True(ABTestMgr.Instance.IsOpenNewGameOverFlowPath());
            // After one step, Escape opens the quit dialog. Its home button ends the session, and
            // the boot without fresh data reloads the saved records, where group B is kept.
            UnityEngine.Input.PressKey(UnityEngine.KeyCode.Escape);
            Game.Run(Game.Step);
            Game.Click(Game.View<QuitFrame>().btnHome);
            Game.Boot(freshData: false);
            Assert.Equal("B", Game.OpenGm().ctlABType.selectedPage);
            // Switching again returns to A, which turns the new game-over flow off.
            Game.Click(Game.View<GmFrame>().btnChangeABType);
            Assert.False(ABTestMgr.Instance.IsOpenNewGameOverFlowPath());
        }
    }
}
