/*
 * Keeps the player's saved state as six record objects loaded from RecordSys as JSON: stage
 * progress, guns, avatars, GM switches, settings and currency. Init loads them and then subscribes
 * to game, GM and settings events. Each handler changes a record and passes it to SaveData, which
 * writes it back and raises that record's Refresh event so listeners update. Other code reads the
 * records through the singleton and a few query methods.
 */
using System.Collections.Generic;
using FairyGUI;
using EvtaLio.Abstract;
using EvtaLio.Framework;
using LitJson;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class RecordMgr
    {
        /// <summary>
        /// Created on first access, and the private constructor leaves this getter as the only way
        /// to get an instance. Init is a separate call; until it runs, every record property is
        /// null.
        /// </summary>
        public static RecordMgr _instance;
        public static RecordMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new RecordMgr();
                }

                return _instance;
            }
        }

        public StageData StageData { get; private set; }
        public GunData GunData { get; private set; }
        public AvatarData AvatarData { get; private set; }
        public GmData GmData { get; private set; }
        public SettingData SettingData { get; private set; }
        public GamerData GamerData { get; private set; }
        
        /// <summary>
        /// Gold from the most recent stage win. It is kept only in memory, so OnStageMultiReward
        /// after a restart adds nothing.
        /// </summary>
        private int _lastReward;

        /// <summary>
        /// Maps each record's Label to the event SaveData raises after writing it. SaveData looks
        /// the label up with the indexer, so a record whose label is missing makes it throw.
        /// </summary>
        private Dictionary<string, LogicEvent> RefreshDataEvent;

        private RecordMgr()
        {
            
        }
        
        public void Init()
        {
            // A record with no saved string starts from its default constructor.
            StageData = LoadData<StageData>(StageData.RecordLabel);
            GunData = LoadData<GunData>(GunData.RecordLabel);
            AvatarData = LoadData<AvatarData>(AvatarData.RecordLabel);
            GmData = LoadData<GmData>(GmData.RecordLabel);
            SettingData = LoadData<SettingData>(SettingData.RecordLabel);
            GamerData = LoadData<GamerData>(GamerData.RecordLabel);

            // Built before CheckLastStageWin, because that method may call SaveData, which needs
            // this map.
            RefreshDataEvent = new Dictionary<string, LogicEvent>();
            RefreshDataEvent.Add(AvatarData.Label, LogicEvent.RefreshAvatarData);
            RefreshDataEvent.Add(GunData.Label, LogicEvent.RefreshGunData);
            RefreshDataEvent.Add(StageData.Label, LogicEvent.RefreshStageData);
            RefreshDataEvent.Add(GmData.Label, LogicEvent.RefreshGmData);
            RefreshDataEvent.Add(SettingData.Label, LogicEvent.RefreshSettingData);
            RefreshDataEvent.Add(GamerData.Label, LogicEvent.RefreshGamerData);
            
            // Applies the saved sound setting to FairyGUI before any UI plays.
            SetUISound();
            CheckLastStageWin();
            
            //生成记录数据事件
            EventSys.Instance.SendEvent(LogicEvent.RefreshAvatarData, AvatarData);
            EventSys.Instance.SendEvent(LogicEvent.RefreshGunData, GunData);
            EventSys.Instance.SendEvent(LogicEvent.RefreshStageData, StageData);
            EventSys.Instance.SendEvent(LogicEvent.RefreshGmData, GmData);
            EventSys.Instance.SendEvent(LogicEvent.RefreshSettingData, SettingData);
            EventSys.Instance.SendEvent(LogicEvent.RefreshGamerData, GamerData);
            
            EventSys.Instance.AddHandler(LogicEvent.StageWin, OnWin);
            EventSys.Instance.AddHandler(LogicEvent.BuyGunSucc, OnBuyGun);
            EventSys.Instance.AddHandler(LogicEvent.GunShopAdClosed, OnGunShopAdClosed);
            EventSys.Instance.AddHandler(LogicEvent.ChangeGun, ChangeGun);
            EventSys.Instance.AddHandler(LogicEvent.ClearRecord, ClearPlayerData);
            EventSys.Instance.AddHandler(LogicEvent.AddStageBoxReward, AddStageBoxReward);
            EventSys.Instance.AddHandler(LogicEvent.AddAvatarBoxReward, AddAvatarBoxReward);
            EventSys.Instance.AddHandler(LogicEvent.AddAdAvatar,AddAdAvatar);
            
            EventSys.Instance.AddHandler(InputEvent.GmClickDisableEnemyBullet, OnClickDEB);
            EventSys.Instance.AddHandler(InputEvent.GmClickDisableHeroBullet, OnClickDHB);
            EventSys.Instance.AddHandler(InputEvent.GmClickAvatar, OnGmAvatar);
            EventSys.Instance.AddHandler(InputEvent.GmClickGun, OnGmGun);
            EventSys.Instance.AddHandler(InputEvent.GmClickCoin, OnGmCoin);
            EventSys.Instance.AddHandler(InputEvent.GmClickDiamond, OnGmDiamond);
            EventSys.Instance.AddHandler(InputEvent.GmChangeStage, OnGmChangeStage);
            
            EventSys.Instance.AddHandler(InputEvent.SettingClickMusic, OnClickMusic);
            EventSys.Instance.AddHandler(InputEvent.SettingClickSound, OnClickSound);
            EventSys.Instance.AddHandler(InputEvent.SettingClickVibrate, OnClickVibrate);
            EventSys.Instance.AddHandler(InputEvent.SettingClickAutoAim, OnClickAutoAim);
            EventSys.Instance.AddHandler(InputEvent.ChangeAvatar, OnChangeAvatar);

            EventSys.Instance.AddHandler(InputEvent.OnClickGunsDetail, OnClickGunsDetail);
            EventSys.Instance.AddHandler(LogicEvent.RemoveNewAvatar, OnRemoveNewAvatar);

            EventSys.Instance.AddHandler(LogicEvent.StartFreeTrial, StartTrial);
            
            // AbsSdkMgr also handles SDKStartFight; this handler updates the fight and trial
            // counters.
            EventSys.Instance.AddHandler(LogicEvent.SDKStartFight, OnStartFight);
            
            EventSys.Instance.AddHandler(LogicEvent.StageMultiReward, OnStageMultiReward);
            EventSys.Instance.AddHandler(LogicEvent.AddAvatarDelayAdReward, OnAddAvatarDelayAdReward);
            
            EventSys.Instance.AddHandler(LogicEvent.SDKFiveStarReward, OnSDKFiveStarCoin);
        }

        private void OnRemoveNewAvatar(object p1, object p2)
        {
            AvatarType aType = (AvatarType) p1;
            int avatarId = (int)p2;
            // Only removes the new mark if it is present, and only saves in that case.
            if (AvatarData.NewAvatarIds[aType.ToString()].Contains(avatarId))
            {
                AvatarData.NewAvatarIds[aType.ToString()].Remove(avatarId);
                SaveData(AvatarData);
            }
        }

        private void OnAddAvatarDelayAdReward(object p1, object p2)
        {
            AvatarType aType= (AvatarType) p1;
            int avatarId = (int)p2;
            // Moves the avatar from ad-locked to collected and equips it. OnChangeAvatar already
            // saves, so AvatarData is written twice here.
            AvatarData.CollectedAvatarIds[aType.ToString()].Add(avatarId);
            AvatarData.AdAvatarIds[aType.ToString()].Remove(avatarId);
            OnChangeAvatar(aType,avatarId);
            SaveData(AvatarData);
        }
        
        void AddStageBoxReward(object p1, object p2)
        {
            var box = p1 as StageBoxRewardData;
            // An ItemCount above 1 means the box also held an avatar; otherwise only coins are
            // added. All three records are saved, and each raises its Refresh event.
            GamerData.Golds += box.CoinCount;
            if (box.ItemCount>1)
            {
                //奖励了服装
                var aTypeStr = box.AvatarType.ToString();
                AvatarData.CollectedAvatarIds[aTypeStr].Add(box.Config.Rid);
                AvatarData.AdAvatarIds[aTypeStr].Remove(box.Config.Rid);
                AddNewAvatar(box.AvatarType, box.Config.Rid);
                OnChangeAvatar(box.AvatarType, box.Config.Rid);
                EventSys.Instance.SendEvent(LogicEvent.GetNewAvatar);
            }
            SaveData(StageData);
            SaveData(AvatarData);
            SaveData(GamerData);
        }
        
        void AddAdAvatar(object p1, object p2)
        {
            AvatarType aType = (AvatarType) p1;
            IAvatarPart part = p2 as IAvatarPart;
            // An avatar that is already collected is not marked ad-locked or new again.
            if (!AvatarData.CollectedAvatarIds[aType.ToString()].Contains(part.Rid))
            {
                AvatarData.AdAvatarIds[aType.ToString()].Add(part.Rid);
                AddNewAvatar(aType, part.Rid);
                SaveData(AvatarData);
            }
        }

        private void AddNewAvatar(AvatarType aType,int aId)
        {
            // Keeps the new list free of duplicates.
            if (!AvatarData.NewAvatarIds[aType.ToString()].Contains(aId))
            {
                AvatarData.NewAvatarIds[aType.ToString()].Add(aId);
            }
        }
        
        void AddAvatarBoxReward(object p1, object p2)
        {
            AvatarBoxData boxData = p1 as AvatarBoxData;

            var boxType = boxData.BoxType;

            // Only Coin and Avatar boxes change data; any other BoxType still saves both records
            // unchanged.
            switch (boxType)
            {
                case BoxType.Coin:
                    GamerData.Golds += boxData.CoinCount;
                    break;
                case BoxType.Avatar:
                    var aTypeStr = boxData.AvatarType.ToString();
                    AvatarData.CollectedAvatarIds[aTypeStr].Add(boxData.AvatarConfig.Rid);
                    AddNewAvatar(boxData.AvatarType,boxData.AvatarConfig.Rid);
                    AvatarData.AdAvatarIds[boxData.AvatarType.ToString()].Remove(boxData.AvatarConfig.Rid);
                    OnChangeAvatar(boxData.AvatarType, boxData.AvatarConfig.Rid);
                    EventSys.Instance.SendEvent(LogicEvent.GetNewAvatar);
                    break;
            }
            
            SaveData(AvatarData);
            SaveData(GamerData);
        }
        
        void OnGmGun(object p1, object p2)
        {
            // Returns early once the owned count reaches the table size. Otherwise every missing
            // gun is added as both owned and new.
            if (GunData.GunIds.Count>=PlayerGunTableData.Arr.Count)
            {
                return;
            }

            foreach (var gunData in PlayerGunTableData.Arr)
            {
                if (!GunData.GunIds.Contains(gunData.GunId))
                {
                    GunData.GunIds.Add(gunData.GunId);
                    GunData.NewGunIds.Add(gunData.GunId);
                }
            }
            
            SaveData(GunData);
        }

        void OnGmCoin(object p1, object p2)
        {
            GamerData.Golds += 100000;
            SaveData(GamerData);
        }

        void OnSDKFiveStarCoin(object p1, object p2)
        {
            // p1 must be a boxed int holding the coin amount.
            GamerData.Golds += (int) p1;
            SaveData(GamerData);
        }

        void OnGmDiamond(object p1, object p2)
        {
            GamerData.Diamonds += 100000;
            SaveData(GamerData);
        }

        /// <summary>
        /// Grants every avatar of the type, marking only the newly added ones as new, and empties
        /// the ad-locked list because nothing of that type stays locked.
        /// </summary>
        void OnGmAvatar(object p1, object p2)
        {
            AvatarType aType = (AvatarType)p1;
            var dataArr = GameUtil.GetAvatarDataArr(aType);
            foreach (var data in dataArr)
            {
                if (!AvatarData.CollectedAvatarIds[aType.ToString()].Contains(data.Rid))
                {
                    AvatarData.CollectedAvatarIds[aType.ToString()].Add(data.Rid);
                    AddNewAvatar(aType,data.Rid);
                }
            }
            
            AvatarData.AdAvatarIds[aType.ToString()].Clear();
            SaveData(AvatarData);
        }

        /// <summary>
        /// A missing or empty string yields a fresh T. Otherwise LitJson maps the JSON onto T,
        /// which the new() constraint requires to have a parameterless constructor.
        /// </summary>
        private T LoadData<T>(string label) where T : new()
        {
            string recordStr = RecordSys.Instance.GetString(label);
            if (string.IsNullOrEmpty(recordStr))
            {
                return new T();
            }
            else
            {
                return JsonMapper.ToObject<T>(recordStr);
            }
        }
        
        /// <summary>
        /// Every change goes through here: the record is written as JSON under its label and
        /// listeners get the same object. For stage data, NowStageId is also copied into
        /// PlayerPrefs under the key NowStageId.
        /// </summary>
        private void SaveData(IRecordData data)
        {
            string jsonData = JsonMapper.ToJson(data);
            RecordSys.Instance.SaveString(data.Label, jsonData);
            EventSys.Instance.SendEvent(RefreshDataEvent[data.Label], data);
            
            if (data is StageData)
            {
                PlayerPrefs.SetInt("NowStageId",StageData.NowStageId);
            }
        }

        /// <summary>
        /// Replaces all six records with defaults and saves each one, so every Refresh event fires
        /// and NowStageId is copied again. _lastReward is left as it was.
        /// </summary>
        public void ClearPlayerData(object p1, object p2)
        {
            GamerData = new GamerData();
            GmData = new GmData();
            SettingData = new SettingData();
            GunData = new GunData();
            StageData = new StageData();
            AvatarData = new AvatarData();
            SaveData(GamerData);
            SaveData(GmData);
            SaveData(SettingData);
            SaveData(GunData);
            SaveData(StageData);
            SaveData(AvatarData);
        }

        public void OnStageMultiReward(object p1, object p2)
        {
            // Adds three times the last win's reward on top of the amount OnWin already granted,
            // four times in total. For example, a 50-gold stage gives 50 on the win and then 150
            // more.
            GamerData.Golds += _lastReward*3;
            SaveData(GamerData);
        }
        
        private void CheckLastStageWin()
        {
            // Runs at load. The flag is kept only while the current stage is at or past the
            // configured last stage.
            if (StageData.IsLastStageWin)
            {
                var lastStageId = GameUtil.GetConstantInt(ConstantId.LastStageId);
                if (StageData.NowStageId<lastStageId)
                {
                    //清档了，要重置
                    StageData.IsLastStageWin = false;
                    SaveData(StageData);
                }
            }
        }
        
        public void OnWin(object p1, object p2)
        {
            PlayerPrefs.SetInt("SHOW_SPLASH_ADS",1);
            
            var lastStageId = GameUtil.GetConstantInt(ConstantId.LastStageId);
            // Computed before the stage advances, so it records whether the stage just won was the
            // final one.
            StageData.IsLastStageWin = StageData.NowStageId == lastStageId;
            
            _lastReward = StageTableData.Dic[StageData.NowStageId].Reward;
            GamerData.Golds += _lastReward;
            int nextStageId = StageData.NowStageId + 1;
            // For example, winning stage 10 of a chapter whose StagesTo is 10 moves to the next
            // chapter's StagesFrom. A negative NextChapter leaves both chapter and stage
            // unchanged, so the last stage repeats. In every other case the stage id just goes up
            // by one.
            if (nextStageId>ChapterTableData.Dic[StageData.NowChapterId].StagesTo)
            {
                int nextChapterId = ChapterTableData.Dic[StageData.NowChapterId].NextChapter;
                if (nextChapterId>=0)
                {
                    StageData.NowChapterId = nextChapterId;
                    StageData.NowStageId = ChapterTableData.Dic[StageData.NowChapterId].StagesFrom;
                }
            }
            else
            {
                StageData.NowStageId = nextStageId;
            }

            // Set to -1 so the increment in OnStartFight makes the first fight of the new stage
            // count as 0.
            StageData.NowStageFightCount = -1;
            StageData.IsNowStageTried = false;
            
            StageData.StageBoxProgress +=GameUtil.GetConstantInt(ConstantId.StageBoxRewardProgress);
            
            // Progress resets to 0 on reaching the full value instead of carrying the excess: 90
            // plus 20 against a full value of 100 gives 0, not 10.
            if (StageData.StageBoxProgress>=GameUtil.GetConstantVal(ConstantId.StageBoxRewardFullVal))
            {
                StageData.StageBoxProgress = 0;
            }
            SaveData(StageData);
            SaveData(GamerData);
        }

        public void OnBuyGun(object p1, object p2)
        {
            PlayerGunTableData gunData = p1 as PlayerGunTableData;
            GamerData.Golds -= gunData.Price;
            GunData.GunIds.Add(gunData.GunId);
            GunData.NewGunIds.Add(gunData.GunId);
            SaveData(GamerData);
            SaveData(GunData);
            // Runs after both saves. If the gun is better, the ChangeGun event reaches ChangeGun
            // below, which equips it and saves GunData again.
            CheckNewGun(gunData);
        }

        private void OnGunShopAdClosed(object p1, object p2)
        {
            // p1 says whether the ad finished; only then is the gun in p2 granted, with no gold
            // taken.
            bool isSucc = (bool) p1;
            if (isSucc)
            {
                PlayerGunTableData gunData = p2 as PlayerGunTableData;
                GunData.GunIds.Add(gunData.GunId);
                GunData.NewGunIds.Add(gunData.GunId);
                SaveData(GunData);
                CheckNewGun(gunData);
            }
        }

        private void CheckNewGun(PlayerGunTableData gunData)
        {
            if (GameUtil.IsBetterGun(gunData))
            {
                EventSys.Instance.SendEvent(LogicEvent.ChangeGun, gunData);
            }
        }
        
        public void ChangeGun(object p1, object p2)
        {
            PlayerGunTableData gunData = p1 as PlayerGunTableData;
            GunData.NowGunId = gunData.GunId;
            SaveData(GunData);
        }
        
        public void OnClickDEB(object p1, object p2)
        {
            GmData.DisableEnemyBullet = !GmData.DisableEnemyBullet;
            SaveData(GmData);
        }
        
        public void OnClickDHB(object p1, object p2)
        {
            GmData.DisableHeroBullet = !GmData.DisableHeroBullet;
            SaveData(GmData);
        }
        
        public void OnClickMusic(object p1, object p2)
        {
            SettingData.IsMusic = !SettingData.IsMusic;
            SaveData(SettingData);
        }
        
        public void OnClickSound(object p1, object p2)
        {
            // The UI sound switch is applied before saving, so the confirmation click below plays
            // with sound already enabled.
            SettingData.IsSound = !SettingData.IsSound;
            
            SetUISound();
            
            SaveData(SettingData);
            
            if (SettingData.IsSound)
            {
                //设置为打开声音时 再播放一个点击声音
                EventSys.Instance.SendEvent(LogicEvent.PlayUiButtonSound);
            }
        }

        private void SetUISound()
        {
            if (SettingData.IsSound)
            {
                GRoot.inst.EnableSound();
            }
            else
            {
                GRoot.inst.DisableSound();
            }
        }

        public void OnClickVibrate(object p1, object p2)
        {
            SettingData.IsVibrate = !SettingData.IsVibrate;
            SaveData(SettingData);
            // Sends a single vibration as feedback, and only when the setting is switched on.
            if (SettingData.IsVibrate)
            {
                EventSys.Instance.SendEvent(LogicEvent.Virbate);
            }
        }
        
        public void OnClickAutoAim(object p1, object p2)
        {
            SettingData.IsAutoAim = !SettingData.IsAutoAim;
            SaveData(SettingData);
        }

        private void OnChangeAvatar(object p1, object p2)
        {
            AvatarType aType = (AvatarType) p1;
            int nowAvatarId = (int) p2;
            AvatarData.NowAvatarIds[aType.ToString()] = nowAvatarId;
            SaveData(AvatarData);
        }

        private void OnClickGunsDetail(object p1, object p2)
        {
            int gunId = ((PlayerGunTableData) p1).GunId;
            bool isChange = false;
            // Opening a gun's details clears its new mark and that of the equipped gun. GunData is
            // saved only if either mark was removed.
            if (GunData.NewGunIds.Contains(gunId))
            {
                GunData.NewGunIds.Remove(gunId);
                isChange = true;
            }

            if (GunData.NewGunIds.Contains(GunData.NowGunId))
            {
                GunData.NewGunIds.Remove(GunData.NowGunId);
                isChange = true;
            }

            if (isChange)
            {
                SaveData(GunData);
            }
            
        }
        
        

        public int GetFightGunId()
        {
            // While trial fights remain, the configured trial gun replaces the equipped one; a
            // count at or below zero falls back to the equipped gun.
            if (StageData.LeftFreeTrialCount > 0)
            {
                return GameUtil.GetConstantInt(ConstantId.FreeTrialGunId);
            }
            else
            {
                return GunData.NowGunId;
            }
        }

        private void StartTrial(object p1, object p2)
        {
            // Overwrites any remaining count instead of adding to it, and marks the current stage
            // as tried.
            StageData.LeftFreeTrialCount = GameUtil.GetConstantInt(ConstantId.FreeTrialGunCount);
            StageData.IsNowStageTried = true;
            SaveData(StageData);
        }
        
        private void OnStartFight(object p1, object p2)
        {
            // Decremented on every fight, with or without a trial, so the count can drop below
            // zero; GetFightGunId treats that the same as zero.
            StageData.LeftFreeTrialCount--;
            StageData.NowStageFightCount++;
            SaveData(StageData);
        }

        private void OnGmChangeStage(object p1, object p2)
        {
            int stageId = (int) p1;
            // An unknown stage id, or a stage with no chapter, only shows a tip and saves nothing.
            if (StageTableData.Dic.ContainsKey(stageId))
            {
                StageTableData stageData = StageTableData.Dic[stageId];
                ChapterTableData chapterData = GameUtil.FindChapterData(stageData.Id);
                if (chapterData == null)
                {
                    EventSys.Instance.SendEvent(ViewEvent.ShowTipView, TipType.NoChapter);
                }
                else
                {
                    SkipToStage(chapterData, stageData);
                }
            }
            else
            {
                EventSys.Instance.SendEvent(ViewEvent.ShowTipView, TipType.NoStage);
            }
        }

        /// <summary>
        /// Resets the per-stage counters the same way OnWin does, then raises ForceChangeChapter
        /// with the new chapter and stage ids.
        /// </summary>
        private void SkipToStage(ChapterTableData chapterData, StageTableData stageData)
        {
            StageData.NowChapterId = chapterData.Id;
            StageData.NowStageId = stageData.Id;
            StageData.IsNowStageTried = false;
            StageData.NowStageFightCount = -1;
            SaveData(StageData);
            EventSys.Instance.SendEvent(LogicEvent.ForceChangeChapter,StageData.NowChapterId,StageData.NowStageId);
        }
        
        /// <summary>
        /// Read-only queries keyed by the AvatarType name, the same keys every handler above uses;
        /// none of them saves.
        /// </summary>
        public bool IsCollectedAvatar(AvatarType aType, int avatarId)
        {
            return AvatarData.CollectedAvatarIds[aType.ToString()].Contains(avatarId);
        }
        
        public bool IsAdAvatar(AvatarType aType, int avatarId)
        {
            return AvatarData.AdAvatarIds[aType.ToString()].Contains(avatarId);
        }
        
        public int CollectedAvatarCount(AvatarType aType)
        {
            return AvatarData.CollectedAvatarIds[aType.ToString()].Count;
        }
        
        public int AdAvatarCount(AvatarType aType)
        {
            return AvatarData.AdAvatarIds[aType.ToString()].Count;
        }
    }
}
