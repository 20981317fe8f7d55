/*
 * Checks the helper methods. These cover table lookups in GameUtil and their defaults for missing
 * rows, UI mapping of world points, vector math, random helpers, MD5 digests, version comparison,
 * position averaging and avatar mesh swapping. Only the first test boots the game, for its tables;
 * the others build their own inputs and scene objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EvtaLio.Framework;
using EvtaLio.RageRoad;
using UnityEngine;
using Xunit;

namespace RageRoad.Tests
{
    public class HelperTests
    {
        [Fact]
        public void GameUtilReadsTheTablesFallsBackOnMissingRowsAndUiUtilsMapsPointsOnTheUi()
        {
            Game.Boot();
            Assert.Equal(6, GameUtil.GetConstantInt(ConstantId.LastStageId));
            Assert.Equal(0.2f, GameUtil.GetConstantVal(ConstantId.PlayerAimTime));
            // A constant id missing from the table gives 0, and a missing text id gives an empty
            // string, with no exception.
            Assert.Equal(0, GameUtil.GetConstantVal((ConstantId)999));
            Assert.Equal("No network. Please try again later.", GameUtil.GetText((int)TipType.NetError));
            Assert.Equal("", GameUtil.GetText(999));
            // Stage 4 falls in chapter 2; stage 7 is beyond the last stage, 6, so no chapter is
            // found.
            Assert.Equal(2, GameUtil.FindChapterData(4).Id);
            Assert.Null(GameUtil.FindChapterData(7));
            // Reload levels 0, 1, 2 and 5 map to scales 1, 1.2, 1.5 and 2.
            Assert.Equal(new[] { 1, 1.2f, 1.5f, 2 }, System.Array.ConvertAll(new[] { 0, 1, 2, 5 }, GameUtil.GetGunReloadScale));
            // On fresh records only gun 1 is held, so gun 2 counts as better.
            Assert.True(GameUtil.IsBetterGun(PlayerGunTableData.Dic[2]));
            // Cloth id 2 sits at index 1 of the table.
            Assert.Equal(AvatarClothTableData.Arr[1], GameUtil.GetAvatarData(AvatarType.Cloth, 2));

            // The result is the seconds, an apostrophe, then the fraction to two digits, so 3.456
            // gives 3'46.
            Assert.Equal("3'46", UIUtils.Second2Str(3.456f));
            // With no main camera yet, the mapping gives zero.
            Assert.Equal(Vector3.zero, new Vector3(0, 0, 10).WorldToFairyguiPos());
            var cam = new GameObject("Cam") { tag = "MainCamera" }.AddComponent<Camera>();
            // A point straight in front of the camera at the origin maps to (540, 960). A point
            // higher in the world gets a smaller UI y, because UI y grows downward.
            Assert.Equal(new Vector3(540, 960, 0), new Vector3(0, 0, 10).WorldToFairyguiPos());
            Assert.True(new Vector3(0, 1, 10).WorldToFairyguiPos().y < 960);
            Assert.True(GameUtil.IsPosInCamera(new Vector3(1, 1, 10), cam));
            // Points behind the camera or far to the side are outside the view.
            Assert.False(GameUtil.IsPosInCamera(new Vector3(0, 0, -10), cam) || GameUtil.IsPosInCamera(new Vector3(20, 0, 10), cam));
        }

        [Fact]
        public void MathMd5VersionAndAverageFollowTheirRules()
        {
            // From (1,1,0), the way to the line along the x axis is straight down.
            Assert.True((MathUtils.GetDirFromPointToLine(new Vector3(1, 1, 0), Vector3.zero, new Vector3(2, 0, 0)) - Vector3.down).magnitude < 1e-5f);
            Assert.Equal(Mathf.PI, MathUtils.Angle2Radian(180), 5);
            int n = MathUtils.NoneRepeatableNum();
            // Each call returns one more than the last.
            Assert.Equal(n + 1, MathUtils.NoneRepeatableNum());
            // A shuffle keeps the same elements, which is checked by sorting them back.
            var sorted = MathUtils.RandomSort(new List<int> { 1, 2, 3, 4, 5 });
            sorted.Sort();
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, sorted);
            Assert.Contains(Enumerable.Range(0, 50), i => MathUtils.RandomSort(new List<int> { 1, 2, 3 })[2] != 1);

            const string abc = "90-01-50-98-3C-D2-4F-B0-D6-96-3F-7D-28-E1-7F-72";
            // The digest is written as upper-case hex pairs joined by dashes, and a file holding
            // the same text gives the same digest.
            Assert.Equal(abc, MD5Utils.GetStringMd5("abc"));
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "abc");
            Assert.Equal(abc, MD5Utils.GetFileMd5(file));

            var v1_10 = new VersionCode { First = 1, Second = 10 };
            var v1_2_3 = new VersionCode { First = 1, Second = 2, Third = 3 };
            // The parts compare as numbers, from first to third: 1.10 beats 1.2.3 because 10 > 2,
            // and a version is not higher than itself.
            Assert.True(v1_10.IsHigherThan(v1_2_3));
            Assert.False(v1_2_3.IsHigherThan(v1_10));
            Assert.False(v1_10.IsHigherThan(v1_10));
            Assert.False(v1_10.IsEqual(v1_2_3));

            var avg = new AverageList();
            avg.Add(Vector3.one);
            avg.Add(Vector3.one);
            // Two samples still read as zero.
            Assert.Equal(Vector3.zero, avg.GetPos());
            for (int i = 0; i < 12; i++)
            {
                avg.Add(new Vector3(i * 3, 0, 0));
            }
            // After twelve more samples at x = 0, 3, …, 33 the reading is x = 30, not the mean of
            // all fourteen samples.
            Assert.Equal(new Vector3(30, 0, 0), avg.GetPos());
        }

        [Fact]
        public void AvatarUtilFindsNestedPartsAndBindsACopiedMeshToTheHeroBones()
        {
            Transform hero = Tree("Hero", "hips", "spine"), part = Tree("Cloth_B", "hips", "spine");
            var origin = new GameObject("cloth_A") { layer = 8 }.AddComponent<SkinnedMeshRenderer>();
            origin.transform.SetParent(hero);
            var cloth = new GameObject("cloth_B").AddComponent<SkinnedMeshRenderer>();
            cloth.transform.SetParent(part);
            cloth.bones = new[] { part.FindNameAllChild("spine"), part.Find("hips") };
            cloth.rootBone = part.Find("hips");

            Assert.Same(cloth.transform, part.FindNameAllChild("cloth_B"));
            Assert.Null(part.FindNameAllChild("head"));
            // Replace hides the hero's old mesh and returns a renderer parented under the hero
            // that carries the old mesh's layer, 8.
            SkinnedMeshRenderer smr = AvatarUtil.Replace(hero, origin, cloth);

            Assert.False(origin.gameObject.activeSelf);
            Assert.Same(hero, smr.transform.parent);
            Assert.Equal(8, smr.gameObject.layer);
            // The bones are found again by name in the hero's tree, in the cloth's order, and so
            // is the root bone.
            Assert.Equal(new[] { hero.FindNameAllChild("spine"), hero.Find("hips") }, smr.bones);
            Assert.Same(hero.Find("hips"), smr.rootBone);
        }

        /// <summary>
        /// Builds a chain in which each named transform is a child of the one before, and returns
        /// its top.
        /// </summary>
        static Transform Tree(string name, params string[] chain)
        {
            Transform t = new GameObject(name).transform, root = t;
            foreach (string c in chain)
            {
                var child = new GameObject(c).transform;
                child.SetParent(t);
                t = child;
            }
            return root;
        }
    }
}
