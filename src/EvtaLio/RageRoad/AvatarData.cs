/*
 * Saved avatar state keyed by AvatarType name: the equipped id for each slot, plus lists of
 * collected, ad-related and new ids. A fresh record equips the first row of the head, cloth and
 * trousers tables and marks each of them as collected, leaving the other lists empty.
 */
using System;
using System.Collections.Generic;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class AvatarData : IRecordData
    {
        public static string RecordLabel = "AvatarData";

        public string Label
        {
            get { return RecordLabel; }
        }

        public Dictionary<string, int> NowAvatarIds;
        public Dictionary<string, List<int>> CollectedAvatarIds;
        public Dictionary<string, List<int>> AdAvatarIds;
        public Dictionary<string, List<int>> NewAvatarIds;

        public AvatarData()
        {
            NowAvatarIds = new Dictionary<string, int>();
            NowAvatarIds.Add(AvatarType.Head.ToString(), AvatarHeadTableData.Arr[0].Id);
            NowAvatarIds.Add(AvatarType.Cloth.ToString(), AvatarClothTableData.Arr[0].Id);
            NowAvatarIds.Add(AvatarType.Trousers.ToString(), AvatarTrousersTableData.Arr[0].Id);

            CollectedAvatarIds = new Dictionary<string, List<int>>();
            AdAvatarIds = new Dictionary<string, List<int>>();
            NewAvatarIds = new Dictionary<string, List<int>>();
            // Every AvatarType name must also be added to NowAvatarIds above, otherwise the
            // NowAvatarIds lookup in this loop throws KeyNotFoundException.
            var names = Enum.GetNames(typeof(AvatarType));
            foreach (var item in names)
            {
                CollectedAvatarIds.Add(item,new List<int>());
                CollectedAvatarIds[item].Add(NowAvatarIds[item]);

                AdAvatarIds.Add(item, new List<int>());
                NewAvatarIds.Add(item, new List<int>());
            }
        }
    }
}
