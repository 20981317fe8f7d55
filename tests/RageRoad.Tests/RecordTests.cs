/*
 * Checks that the six records kept by RecordMgr are saved when they change. They are loaded again
 * by a boot without fresh data and reset by the GM clear button. A loaded stage record also drops
 * a last-stage win that no longer fits. Game.Boot(freshData: false) acts as the next start,
 * reading back what PlayerPrefs holds.
 */
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class RecordTests
    {
        [Fact]
        public void SixRecordsAreSavedOnEachChangeReadBackByTheNextStartAndClearedByGm()
        {
            Game.Boot();
            // Winning stage 1 adds its table reward, so the expected gold is 100000 plus that
            // reward.
            int reward = StageTableData.Dic[1].Reward;
            Game.Send(InputEvent.GmClickCoin);
            Game.Send(InputEvent.GmClickDiamond);
            Game.Send(InputEvent.GmClickDisableEnemyBullet);
            Game.Send(InputEvent.SettingClickMusic);
            Game.Send(InputEvent.GmClickGun);
            Game.Send(InputEvent.GmClickAvatar, AvatarType.Head);
            // One change is made per record: gamer, GM, setting, gun, avatar and stage.
            Game.Send(LogicEvent.StageWin);

            Game.Boot(freshData: false);

            RecordMgr r = RecordMgr.Instance;
            Assert.Equal(100000 + reward, r.GamerData.Golds);
            Assert.Equal((100000 + reward).ToString(), Game.View<TopFrame>().gold.numGold.text);
            Assert.Equal(100000, r.GamerData.Diamonds);
            Assert.True(r.GmData.DisableEnemyBullet);
            Assert.False(r.SettingData.IsMusic);
            Assert.Equal(PlayerGunTableData.Arr.Count, r.GunData.GunIds.Count);
            Assert.Equal(AvatarHeadTableData.Arr.Count, r.CollectedAvatarCount(AvatarType.Head));
            Assert.Equal(2, r.StageData.NowStageId);
            // The stage now playing is also reported as 2 to the helper interface.
            Assert.Equal(2, RenveVanHelperInterface.GetPlayingLevelID());

            // Clear is checked again after a reload, which shows its resets were saved and not
            // only applied in memory.
            Game.Click(Game.OpenGm().btnClear);
            Assert.Equal("0", Game.View<TopFrame>().gold.numGold.text);
            Game.Boot(freshData: false);

            r = RecordMgr.Instance;
            Assert.Equal(0, r.GamerData.Golds + r.GamerData.Diamonds);
            Assert.False(r.GmData.DisableEnemyBullet);
            Assert.True(r.SettingData.IsMusic);
            Assert.Equal(new[] { 1 }, r.GunData.GunIds);
            Assert.Equal(1, r.CollectedAvatarCount(AvatarType.Head));
            Assert.Equal(1, r.StageData.NowStageId);
        }

        [Fact]
        public void LastStageWinIsKeptOnlyWhileTheStageIsStillTheLast()
        {
            Game.Boot();
            // Stage 6 of chapter 2 is the last stage, so the saved win holds.
            PlayerPrefs.SetString(StageData.RecordLabel, "{\"NowChapterId\":2,\"NowStageId\":6,\"IsLastStageWin\":true}");
            PlayerPrefs.Save();
            Game.Boot(freshData: false);
            Assert.True(RecordMgr.Instance.StageData.IsLastStageWin);

            // Stage 3 is not the last stage, so the flag loads as false and the corrected record
            // is saved at once.
            PlayerPrefs.SetString(StageData.RecordLabel, "{\"NowChapterId\":1,\"NowStageId\":3,\"IsLastStageWin\":true}");
            PlayerPrefs.Save();
            Game.Boot(freshData: false);
            Assert.False(RecordMgr.Instance.StageData.IsLastStageWin);
            Assert.Contains("\"IsLastStageWin\":false", PlayerPrefs.GetString(StageData.RecordLabel));
        }
    }
}
