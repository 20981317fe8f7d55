/*
 * Default save data for a new player. The constructor equips the first row of the player gun table
 * and of each avatar table, marks those avatars as collected, and starts at the first chapter's
 * first stage with no currency. All of these tables must be loaded before construction. Avatar
 * dictionaries are keyed by AvatarType name strings.
 */
using System;
using System.Collections.Generic;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class PlayerData_1_0_5
    {
        public VersionCode Version;
        public string PlayerName;
        public int NowGunId;
        public List<int> GunIds;
        public List<int> NewGunIds;
        public Dictionary<string, int> NowAvatarIds;
        public Dictionary<string, List<int>> CollectedAvatarIds;
        public Dictionary<string, List<int>> AdAvatarIds;
        public Dictionary<string, List<int>> NewAvatarIds;
        public int NowChapterId;
        public int NowStageId;
        public int Golds;
        public int Diamonds;
        public int NowStageFightCount;
        public bool IsNowStageTried;

        public int LeftFreeTrialCount;

        public int StageBoxProgress;

        public bool IsLastStageWin;

        public PlayerData_1_0_5()
        {
            PlayerName = "Player";
            // Reads Arr[0] from each table, so each table needs at least one row.
            NowGunId = PlayerGunTableData.Arr[0].Id;
            GunIds = new List<int>();
            NewGunIds = new List<int>();
            GunIds.Add(NowGunId);
            NowAvatarIds = new Dictionary<string, int>();
            NowAvatarIds.Add(AvatarType.Head.ToString(), AvatarHeadTableData.Arr[0].Id);
            NowAvatarIds.Add(AvatarType.Cloth.ToString(), AvatarClothTableData.Arr[0].Id);
            NowAvatarIds.Add(AvatarType.Trousers.ToString(), AvatarTrousersTableData.Arr[0].Id);
            CollectedAvatarIds = new Dictionary<string, List<int>>();
            AdAvatarIds = new Dictionary<string, List<int>>();
            NewAvatarIds = new Dictionary<string, List<int>>();
            // For each AvatarType name, NowAvatarIds must already hold that key from the lines
            // above, or the indexer throws. The collected list starts with just the equipped id,
            // while the ad and new lists start empty.
            foreach (var typeName in Enum.GetNames(typeof(AvatarType)))
            {
                CollectedAvatarIds.Add(typeName, new List<int>());
                CollectedAvatarIds[typeName].Add(NowAvatarIds[typeName]);

                AdAvatarIds.Add(typeName, new List<int>());
                NewAvatarIds.Add(typeName, new List<int>());
            }
            NowChapterId = ChapterTableData.Arr[0].Id;
            // The chapter's StagesFrom is used as a stage Id; the lookup throws if no such stage
            // row exists.
            NowStageId = StageTableData.Dic[ChapterTableData.Arr[0].StagesFrom].Id;
            Golds = 0;
            Diamonds = 0;
            // Starts at −1, not 0, before any fight on the stage.
            NowStageFightCount = -1;
            IsNowStageTried = false;
            
            LeftFreeTrialCount = 0;
            StageBoxProgress = 0;
            IsLastStageWin = false;
        }


        public static string Label = "PlayerData_2";
    }
}
