/*
 * Tests the avatar box frame and the wardrobe frame, driving them with GM panel buttons, events
 * and clicks and reading the results from RecordMgr's record. Boxes and parts are read in list
 * order with Ui.Items, and a box's content comes from its data cast to AvatarBoxData. OpenBoxes
 * writes the two part chances into ConstantTableData before it opens the frame, so with chances of
 * 0 or 1 the draw has a fixed outcome. The gold checks rely on the coin boxes adding up to 175
 * across the three boxes.
 */
using System.Linq;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using EvtaLio.RageRoad.UI.Common;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;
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
            // Opens the frame through the GM panel's box button; the returned boxes are in the
            // list's order, not in the order they are opened.
            Game.Click(Game.OpenGm().btnAvatarBox);
            return Ui.Items<btnAvatarBox>(Game.View<AvatarBoxFrame>().listBoxes);
        }

        [Fact]
        public void AvatarBoxGivesAFreeBoxThenTheOthersForAVideoWithThePartSureToComeLast()
        {
            var data = FightWorld.Build();
            var boxes = OpenBoxes(0, 0);
            var f = Game.View<AvatarBoxFrame>();
            // Every box starts on the freeBox page and the back button stays hidden until one box
            // has been taken.
            Assert.All(boxes, b => Assert.Equal("freeBox", b.ctlType.selectedPage));
            Assert.False(f.btnBack.visible);
            // Exactly one box holds a part; Single throws if there are none or several.
            var (type, part) = boxes.Select(D).Where(d => d.BoxType == BoxType.Avatar).Select(d => (d.AvatarType, d.AvatarConfig)).Single();
            Assert.Equal("Tex/Avatar/" + part.Icon, f.btnBestReward.icon);
            // The part offered as the best reward is already marked in the record as an ad part
            // before any box is opened.
            Assert.True(R.IsAdAvatar(type, part.Rid));
            var coin = boxes.First(b => D(b).BoxType == BoxType.Coin);
            var partBox = boxes.Single(b => D(b).BoxType == BoxType.Avatar);
            var last = boxes.Except(new[] { coin, partBox }).Single();

            // The free box's coins are the whole gold total afterwards, so the record holds no
            // gold at this point.
            Game.Click(coin);
            Assert.Equal(D(coin).CoinCount, R.GamerData.Golds);
            // Once the free box is taken, both remaining boxes switch to the adBox page and the
            // back button appears.
            Assert.Equal(new[] { "coin", "adBox", "adBox" }, new[] { coin, partBox, last }.Select(b => b.ctlType.selectedPage));
            Assert.True(f.btnBack.visible);
            // With a chance of 0 for the second box opened, the part box gives coins instead,
            // bringing the gold to 175.
            Game.Click(partBox);
            Assert.Equal(("coin", 175), (partBox.ctlType.selectedPage, R.GamerData.Golds));

            // The last box gives the part without any chance check: it is collected, no longer an
            // ad part, worn in the record and on the fight hero, and the gold stays at 175.
            Game.Click(last);
            Assert.True(R.IsCollectedAvatar(type, part.Rid));
            Assert.False(R.IsAdAvatar(type, part.Rid));
            Assert.Equal(part.Rid, R.AvatarData.NowAvatarIds[type.ToString()]);
            Assert.True(data.Hero.IsAvatarId(type, part.Rid));
            Assert.Equal(175, R.GamerData.Golds);
        }

        [Fact]
        public void APartFoundInTheFirstBoxLeavesOnlyCoinsAndNoBoxOpensWhenAllPartsAreOwned()
        {
            FightWorld.Build();
            // With a chance of 1 the first box opened wins the part even though its data said
            // coins; the part is moved into that box's data.
            var boxes = OpenBoxes(1, 1);
            var part = boxes.Select(D).Single(d => d.BoxType == BoxType.Avatar).AvatarConfig;
            var first = boxes.First(b => D(b).BoxType == BoxType.Coin);

            Game.Click(first);
            Assert.Same(part, D(first).AvatarConfig);
            Assert.True(R.IsCollectedAvatar(D(first).AvatarType, part.Rid));
            foreach (var b in boxes.Where(b => b != first))
            {
                Game.Click(b);
            }
            // After the part is won, both other boxes give only coins, 175 gold in all.
            Assert.Equal(new[] { "avatar", "coin", "coin" }, new[] { first }.Concat(boxes.Where(b => b != first)).Select(b => b.ctlType.selectedPage));
            Assert.Equal(175, R.GamerData.Golds);
            Game.Click(Game.View<AvatarBoxFrame>().btnBack);

            // The three GM part buttons leave every part owned, and the box button then opens no
            // frame.
            var gm = Game.OpenGm();
            Game.Click(gm.btnHead);
            Game.Click(gm.btnCloth);
            Game.Click(gm.btnTrousers);
            Game.Click(gm.btnAvatarBox);
            Assert.Null(Game.View<AvatarBoxFrame>());
        }

        [Fact]
        public void WardrobeListsPartsEquipsOwnedOnesAndGivesAnAdPartForAVideo()
        {
            var d = FightWorld.Build();
            // Head 2 is added as an ad part before the wardrobe opens, so it appears with the ad
            // state and a red point.
            Game.Send(LogicEvent.AddAdAvatar, AvatarType.Head, AvatarHeadTableData.Dic[2]);
            Game.Send(InputEvent.ClickAvatars);
            var f = Game.View<AvatarFrame>();
            var parts = Ui.Items<btnAvatarPart>(f.listParts);
            // Head 1 is owned and worn, head 2 is the ad part, and the third entry shows the
            // question icon and cannot be touched.
            Assert.Equal(new[] { "Tex/Avatar/head_A", "Tex/Avatar/head_B", "Tex/Avatar/shop_question" }, parts.Select(p => p.icon));
            Assert.Equal(new[] { "collected", "ad", "collected" }, parts.Select(p => p.ctlState.selectedPage));
            Assert.Equal(new[] { true, true, false }, parts.Select(p => p.touchable));
            Assert.Equal(new[] { true, false, false }, parts.Select(p => p.selected));
            Assert.Equal("show", parts[1].ctlRedPoint.selectedPage);

            // One click gives the ad part: it is worn, collected, removed from the Head ad list,
            // and its red point is hidden.
            Game.Click(parts[1]);
            Assert.Equal(2, R.AvatarData.NowAvatarIds["Head"]);
            Assert.True(R.IsCollectedAvatar(AvatarType.Head, 2));
            Assert.Empty(R.AvatarData.AdAvatarIds["Head"]);
            Assert.Equal(("collected", true, "hide"), (parts[1].ctlState.selectedPage, parts[1].selected, parts[1].ctlRedPoint.selectedPage));
            // Clicking an owned part only changes which part is worn, back to head 1.
            Game.Click(parts[0]);
            Assert.Equal(1, R.AvatarData.NowAvatarIds["Head"]);
            Game.Send(LogicEvent.AddAdAvatar, AvatarType.Cloth, AvatarClothTableData.Dic[2]);
            var tabs = Ui.Items<btnAvatar>(f.listAvatar);
            // Adding a cloth ad part lights only the Cloth tab, at index 1, with a count of 1; the
            // tabs are ordered Head, Cloth, Trousers.
            Assert.Equal(new[] { "hide", "show", "hide" }, tabs.Select(t => t.ctlState.selectedPage));
            Assert.Equal("1", tabs[1].textCount.text);

            // The third tab switches the part list to trousers, whose first entry is trousers_A.
            Game.Click(f.listAvatar.GetChildAt(2));
            Assert.Equal("Trousers", f.ctlAvatar.selectedPage);
            Assert.Equal("Tex/Avatar/trousers_A", f.listParts.GetChildAt(0).icon);
            Game.Click(f.btnBack);
            Assert.Null(Game.View<AvatarFrame>());
            // The preview hero, dressed as the record, went back to the pool; the fight hero wears the record's parts.
            var preview = PoolSys.Instance.CreateResource("Prefabs/Actors/Hero").GetComponent<Hero>();
            // Head 1, the last part picked before closing, is worn both by the preview taken back
            // from the pool and by the fight hero.
            Assert.Equal((Vector3.one * 800, true, true), (preview.transform.localScale, preview.IsAvatarId(AvatarType.Head, 1), d.Hero.IsAvatarId(AvatarType.Head, 1)));
        }
    }
}
