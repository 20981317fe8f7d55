using System.Linq;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.MainMenu;
using Xunit;

namespace RageRoad.Tests
{
    public class AvatarTests
    {
        static RecordMgr R => RecordMgr.Instance;

        static AvatarBoxData D(btnAvatarBox b) => (AvatarBoxData)b.data;

        // The chances (table constants) that the first and second box opened give the part.
        static btnAvatarBox[] OpenBoxes(double firstChance, double secondChance)
        {
            ConstantTableData.Dic[(int)ConstantId.AvatarBoxPercent0].Value = firstChance;
            ConstantTableData.Dic[(int)ConstantId.AvatarBoxPercent1].Value = secondChance;
            Game.Click(Game.OpenGm().btnAvatarBox);
            return Ui.Items<btnAvatarBox>(Game.View<AvatarBoxFrame>().listBoxes);
        }

        [Fact]
        public void AvatarBoxGivesAFreeBoxThenTheOthersForAVideoWithThePartSureToComeLast()
        {
            var data = FightWorld.Build();
            var boxes = OpenBoxes(0, 0);
            var f = Game.View<AvatarBoxFrame>();
            Assert.All(boxes, b => Assert.Equal("freeBox", b.ctlType.selectedPage));
            Assert.False(f.btnBack.visible);
            var (type, part) = boxes.Select(D).Where(d => d.BoxType == BoxType.Avatar).Select(d => (d.AvatarType, d.AvatarConfig)).Single();
            Assert.Equal("Tex/Avatar/" + part.Icon, f.btnBestReward.icon);
            Assert.True(R.IsAdAvatar(type, part.Rid));
            var coin = boxes.First(b => D(b).BoxType == BoxType.Coin);
            var partBox = boxes.Single(b => D(b).BoxType == BoxType.Avatar);
            var last = boxes.Except(new[] { coin, partBox }).Single();

            Game.Click(coin);
            Assert.Equal(D(coin).CoinCount, R.GamerData.Golds);
            Assert.Equal(new[] { "coin", "adBox", "adBox" }, new[] { coin, partBox, last }.Select(b => b.ctlType.selectedPage));
            Assert.True(f.btnBack.visible);
            Game.Click(partBox);
            Assert.Equal(("coin", 175), (partBox.ctlType.selectedPage, R.GamerData.Golds));

            FightWorld.Wear(data.Hero, type, part.Rid);
            Game.Click(last);
            Assert.True(R.IsCollectedAvatar(type, part.Rid));
            Assert.False(R.IsAdAvatar(type, part.Rid));
            Assert.Equal(part.Rid, R.AvatarData.NowAvatarIds[type.ToString()]);
            Assert.Equal(175, R.GamerData.Golds);
        }

        [Fact]
        public void APartFoundInTheFirstBoxLeavesOnlyCoinsAndNoBoxOpensWhenAllPartsAreOwned()
        {
            var data = FightWorld.Build();
            var boxes = OpenBoxes(1, 1);
            var (type, part) = boxes.Select(D).Where(d => d.BoxType == BoxType.Avatar).Select(d => (d.AvatarType, d.AvatarConfig)).Single();
            var first = boxes.First(b => D(b).BoxType == BoxType.Coin);

            FightWorld.Wear(data.Hero, type, part.Rid);
            Game.Click(first);
            Assert.Same(part, D(first).AvatarConfig);
            Assert.True(R.IsCollectedAvatar(D(first).AvatarType, part.Rid));
            foreach (var b in boxes.Where(b => b != first))
            {
                Game.Click(b);
            }
            Assert.Equal(new[] { "avatar", "coin", "coin" }, new[] { first }.Concat(boxes.Where(b => b != first)).Select(b => b.ctlType.selectedPage));
            Assert.Equal(175, R.GamerData.Golds);
            Game.Click(Game.View<AvatarBoxFrame>().btnBack);

            var gm = Game.OpenGm();
            Game.Click(gm.btnHead);
            Game.Click(gm.btnCloth);
            Game.Click(gm.btnTrousers);
            Game.Click(gm.btnAvatarBox);
            Assert.Null(Game.View<AvatarBoxFrame>());
        }

        [Fact]
        public void WardrobePartClicksEquipOwnedPartsAndGiveAnAdPartForAVideo()
        {
            Game.Boot();
            Game.Send(LogicEvent.AddAdAvatar, AvatarType.Head, AvatarHeadTableData.Dic[2]);

            // The wardrobe's hero preview needs the avatar models (engine content); a part's click sends these two events.
            Game.Send(InputEvent.OnClickSelectAvatar, AvatarType.Head, 2);
            Game.Send(LogicEvent.RemoveNewAvatar, AvatarType.Head, 2);
            Assert.Equal(2, R.AvatarData.NowAvatarIds["Head"]);
            Assert.True(R.IsCollectedAvatar(AvatarType.Head, 2));
            Assert.Empty(R.AvatarData.AdAvatarIds["Head"]);
            Assert.Empty(R.AvatarData.NewAvatarIds["Head"]);
            Game.Send(InputEvent.OnClickSelectAvatar, AvatarType.Head, 1);
            Assert.Equal(1, R.AvatarData.NowAvatarIds["Head"]);
        }
    }
}
