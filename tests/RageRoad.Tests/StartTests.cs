/*
 * Checks a fresh boot: the loading and top frames appear, gold shows 0, and the saved chapter,
 * stage and gun default to the first table rows. The fight state's handlers are live, so the
 * settings button opens its frame.
 */
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Loading;
using EvtaLio.RageRoad.UI.MainMenu;
using Xunit;

namespace RageRoad.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsLoadingAndTopWithTableDefaultsAndEntersFight()
        {
            Game.Boot();

            Assert.NotNull(Game.View<LoadingFrame>());
            Assert.Equal("0", Game.View<TopFrame>().gold.numGold.text);
            Assert.Equal(ChapterTableData.Arr[0].Id, RecordMgr.Instance.StageData.NowChapterId);
            Assert.Equal(ChapterTableData.Arr[0].StagesFrom, RecordMgr.Instance.StageData.NowStageId);
            Assert.Equal(PlayerGunTableData.Arr[0].Id, RecordMgr.Instance.GunData.NowGunId);
            // FightState.Enter registered its handlers: the settings button is answered.
            Game.Send(InputEvent.ClickSetting);
            Assert.NotNull(Game.View<SettingFrame>());
        }
    }
}
