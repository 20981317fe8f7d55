/*
 * Runs one fight stage of the game as a state: Enter loads the chapter scene, OnSceneLoaded builds
 * the player car and hero, and OnClickPlay starts a round. While a round runs, GameUpdate ticks
 * the logic hero and enemies, asks EnemyMgr which stage enemy to spawn next and keeps the aim
 * target current. Collision, input and ad-result events arrive through EventSys handlers that
 * apply damage and remove dead enemies, and a win or loss ends the round. The end of a round
 * brakes the player car, and the jump-out that follows opens a shop, the win view or the main
 * menu. All handlers share one FightData, which pairs each scene object with a logic object
 * through a common uid.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    /// <summary>
    /// Game state for a fight; nearly all of its behaviour is driven by events registered in Enter,
    /// so the order of calls follows the order in which the rest of the game raises those events.
    /// </summary>
    public class FightState : BaseGameState
    {
        /// <summary>
        /// Per-fight data shared by every handler: stage and chapter tables, hero and hero car,
        /// enemy lists, aim target, result and the auto-reset and auto-skip flags. It is null until
        /// Enter runs, which GameUpdate and OnSceneLoaded check for.
        /// </summary>
        private FightData _data;
        /// <summary>
        /// Decides when and which stage enemies appear, counts kills and reports whether all
        /// enemies are dead; recreated on each Enter.
        /// </summary>
        private EnemyMgr _enemyMgr;

        /// <summary>
        /// Builds fresh fight data from the parameter, which must be a FightStateParamter carrying
        /// chapter and stage info, then shows loading and the top view and asks for the chapter
        /// scene to load. Setup continues in OnSceneLoaded once that scene reports it is loaded.
        /// </summary>
        public override void Enter(GameStateParameter parameter)
        {
            base.Enter(parameter);
            _data = new FightData();
            _data.ChapterInfo = ((parameter as FightStateParamter)).ChapterInfo;
            _data.SetStageInfo(((parameter as FightStateParamter)).StageInfo);
            _enemyMgr = new EnemyMgr();

            // Loading stays visible until OnSceneLoaded hides it or a later round start hides it
            // through the jump-in and car-stopped handlers.
            EventSys.Instance.SendEvent(ViewEvent.ShowLoading);
            EventSys.Instance.SendEvent(ViewEvent.ShowTopView, RecordMgr.Instance.GamerData);
            EventSys.Instance.SendEvent(LogicEvent.SceneLoadStart, _data.ChapterInfo.SceneName, false);
            // Several events share one handler: the avatar box quit ad and the close-avatar-box
            // click both end in OnCloseAvatarBox, and the gun shop close click and gun shop quit
            // ad both end in OnGunShopClosed.
            EventSys.Instance.AddHandler (LogicEvent.FightLoseRestartAdClosed, OnResetFight);
            EventSys.Instance.AddHandler (InputEvent.FightQuit, OnQuitFight);
            EventSys.Instance.AddHandler (InputEvent.OnClickFightWinNext, OnClickFightWinViewNext);
            EventSys.Instance.AddHandler (InputEvent.OnClickFightWinBackMainMenu, OnClickFightWinViewBackMainMenu);
            EventSys.Instance.AddHandler (InputEvent.OnClickFightWinLast, OnClickFightWinViewLast);
            EventSys.Instance.AddHandler (InputEvent.OnClickFightWinBox, OnClickFightWinViewBox);
            EventSys.Instance.AddHandler (InputEvent.OnClickFightWinMulti, OnClickFightWinViewMulti);
            EventSys.Instance.AddHandler (InputEvent.FightPause, OnPauseFight);
            EventSys.Instance.AddHandler (InputEvent.FightPauseResume, OnFightPauseResume);
            EventSys.Instance.AddHandler (InputEvent.OnClickBuyGun, OnClickBuyGun);
            EventSys.Instance.AddHandler (InputEvent.GmFightWin, OnDebugFightWin);
            EventSys.Instance.AddHandler (InputEvent.GmFightLose, OnDebugFightLose);
            EventSys.Instance.AddHandler (InputEvent.GmOpenStageBox, OnDebugStageBox);
            EventSys.Instance.AddHandler (InputEvent.ClickSetting, OnClickSetting);
            EventSys.Instance.AddHandler (InputEvent.ClickPlay, OnClickPlay);
            EventSys.Instance.AddHandler (InputEvent.ClickGuns, OnClickGuns);
            EventSys.Instance.AddHandler (InputEvent.ClickAvatars, OnClickAvatars);
            EventSys.Instance.AddHandler (InputEvent.ClickHome, OnClickHome);
            EventSys.Instance.AddHandler (InputEvent.StartFire, OnHeroStartFire);
            EventSys.Instance.AddHandler (InputEvent.StopFire, OnHeroStopFire);
            EventSys.Instance.AddHandler (InputEvent.OnAimDragEnd, OnAimDragEnd);
            EventSys.Instance.AddHandler (InputEvent.OnForceReSelect, OnSelectNormalTarget);
            EventSys.Instance.AddHandler (InputEvent.OpenGunShop, OnOpenGunShop);
            EventSys.Instance.AddHandler (InputEvent.OpenAvatarBoxView, OnOpenAvatarBoxView);
            EventSys.Instance.AddHandler (InputEvent.OnClickCloseAvatarBox, OnCloseAvatarBox);
            EventSys.Instance.AddHandler (InputEvent.OpenAvatarBox, OnOpenAvatarBox);
            EventSys.Instance.AddHandler (InputEvent.OnClickCloseBoxRewardView, OnClickCloseBoxRewardView);
            EventSys.Instance.AddHandler (LogicEvent.AvatarShopAdClosed, OnAvatarShopAdClosed);
            EventSys.Instance.AddHandler (LogicEvent.FightWinMultiAdClosed, OnFightWinMultiAdClosed);
            EventSys.Instance.AddHandler (LogicEvent.AvatarDelayAdClosed, OnAvatarDelayAdClosed);
            EventSys.Instance.AddHandler (LogicEvent.AvatarBoxQuitAdClosed, OnCloseAvatarBox);
            EventSys.Instance.AddHandler (LogicEvent.GunShopQuitAdClosed, OnGunShopClosed);
            EventSys.Instance.AddHandler (LogicEvent.HeroCreateBullet, OnHeroCreateBullet);
            EventSys.Instance.AddHandler (LogicEvent.SetHeroFireDir, OnSetHeroFireDir);
            EventSys.Instance.AddHandler (LogicEvent.HeroJumpInEnd, OnHeroJumInEnd);
            EventSys.Instance.AddHandler (LogicEvent.HeroJumpOutEnd, OnHeroJumOutEnd);
            EventSys.Instance.AddHandler (LogicEvent.HeroClipEmpty, OnHeroClipEmpty);
            EventSys.Instance.AddHandler (LogicEvent.PlayerReloadChanged, OnFightDataChanged);
            EventSys.Instance.AddHandler (LogicEvent.EnemyCreateBullet, OnEnemyCreateBullet);
            EventSys.Instance.AddHandler (LogicEvent.EnemyClipEmpty, OnEnemyClipEmpty);
            EventSys.Instance.AddHandler (LogicEvent.EnemyCarCreateBullet, OnEnemyCarCreateBullet);
            EventSys.Instance.AddHandler (LogicEvent.BulletCollideWithCar, OnBulletCollideCar);
            EventSys.Instance.AddHandler (LogicEvent.BulletCollideWithWheel, OnBulletCollideWheel);
            EventSys.Instance.AddHandler (LogicEvent.BulletCollideWithActor, OnBulletCollideActor);
            EventSys.Instance.AddHandler (LogicEvent.BulletCollideHero, OnBulletCollideWithHero);
            EventSys.Instance.AddHandler (LogicEvent.MissileCollidePlayerCar, OnMissileCollideWithPlayerCar);
            EventSys.Instance.AddHandler (LogicEvent.MissileCollidePlayerBullet, OnMissileCollideWithPlayerBullet);
            EventSys.Instance.AddHandler (LogicEvent.GroundCollideWithCar, OnGroundCollideWithCar);
            EventSys.Instance.AddHandler (LogicEvent.EnemyCarStartFollow, OnEnemyCarStartFollow);
            EventSys.Instance.AddHandler (LogicEvent.EnemyStartShoot, OnEnemyStartShoot);
            EventSys.Instance.AddHandler (LogicEvent.HeroCarStopped, OnHeroCarStopped);
            EventSys.Instance.AddHandler (LogicEvent.ChangeGun, OnHeroChangeGun);
            EventSys.Instance.AddHandler (LogicEvent.ShowHitEffect, ShowHitEffect);
            EventSys.Instance.AddHandler (LogicEvent.BomberCarAtt, OnBomberCarAtt);
            EventSys.Instance.AddHandler (LogicEvent.StageSkipAdClosed, OnFightSkip);
            EventSys.Instance.AddHandler (InputEvent.ClickGm, OnClickGm);
            EventSys.Instance.AddHandler (InputEvent.OnClickCloseAvatarView, OnClickCloseAvatarView);
            EventSys.Instance.AddHandler (LogicEvent.GetNewAvatar, OnClickCloseAvatarView);
            EventSys.Instance.AddHandler (InputEvent.OnClickCloseGunShop, OnGunShopClosed);
            EventSys.Instance.AddHandler (InputEvent.OnClickSelectAvatar, OnClickSelectAvatar);
            EventSys.Instance.AddHandler (LogicEvent.StageBoxIAdClosed, OnClickCloseBoxRewardView);
            EventSys.Instance.AddHandler (LogicEvent.StageBoxRewardAdClosed, OnStageBoxRewardAdClosed);
            EventSys.Instance.AddHandler (LogicEvent.FightWinNextAdClosed, OnFightWinNextAdClosed);
            EventSys.Instance.AddHandler (LogicEvent.StageFailTrialAdClosed, OnFightLoseTrialAdClosed);
            EventSys.Instance.AddHandler (LogicEvent.FightWinMainMenuAdClosed, OnFightWinMainMenuAdClosed);
            EventSys.Instance.AddHandler (LogicEvent.FightLoseMainMenuAdClosed, OnFightLoseMainMenuAdClosed);
            EventSys.Instance.AddHandler (LogicEvent.EnemyDropHelmet, OnEnemyDropHelmet);
            EventSys.Instance.AddHandler(LogicEvent.ForceChangeChapter, ForceChangeChapter);
            EventSys.Instance.AddHandler(LogicEvent.RefreshAimDeltaX, OnRefreshAimDeltaX);
            EventSys.Instance.AddHandler(LogicEvent.Virbate, OnVirbate);
        }

        /// <summary>
        /// p1 must be the gun table row on offer. The purchase only goes ahead when gold is
        /// strictly above the price; with 100 gold and a price of 100 the not-enough view is shown.
        /// </summary>
        private void OnClickBuyGun(object p1, object p2)
        {
            var gunData = p1 as PlayerGunTableData;
            if(RecordMgr.Instance.GamerData.Golds > gunData.Price)
            {
                EventSys.Instance.SendEvent(LogicEvent.BuyGunSucc, gunData);
            }
            else
            {
                EventSys.Instance.SendEvent(ViewEvent.GunViewNotEnough);
            }
        }

        /// <summary>
        /// Zeroing ProgressTo keeps the win view's box buttons from reopening the box view for the
        /// same win, since they require ProgressTo to reach the full value.
        /// </summary>
        private void OnClickCloseBoxRewardView(object p1, object p2)
        {
            _data.BoxRewardData.ProgressTo = 0;
            EventSys.Instance.SendEvent(ViewEvent.ShowFightWin, _data);
        }

        /// <summary>
        /// Jumps straight to the stage now stored in the record, reloading the scene first if its
        /// chapter differs.
        /// </summary>
        private void ForceChangeChapter(object p1, object p2)
        {
            NextFight ();
        }

        /// <summary>
        /// Finds the scene enemy paired with the logic enemy in p1 by uid and drops its helmet.
        /// </summary>
        private void OnEnemyDropHelmet(object p1, object p2)
        {
            var lEnemy = p1 as LogicEnemy;
            var enemy = GetEnemy (lEnemy.uid);
            enemy.DropHelmet ();
        }

        /// <summary>
        /// p1 tells whether the rewarded ad was watched to the end; only then is the free trial
        /// started and the fight restarted with auto-play.
        /// </summary>
        private void OnFightLoseTrialAdClosed(object p1, object p2)
        {
            var isReward = (bool)p1;
            if (isReward)
            {
                EventSys.Instance.SendEvent (LogicEvent.StartFreeTrial);
                OnResetFight (null, null);
            }
        }

        private void OnStageBoxIAdClosed(object p1, object p2)
        {
            EventSys.Instance.SendEvent (ViewEvent.HideBoxRewardView);
            NextFightAbs ();
            ShowMainMenu ();
        }

        /// <summary>
        /// Opens the main menu with the gun, avatar and stage records so the menu can show current
        /// ownership and progress.
        /// </summary>
        private void ShowMainMenu()
        {
            List<IRecordData> records = new List<IRecordData> ();
            records.Add (RecordMgr.Instance.GunData);
            records.Add (RecordMgr.Instance.AvatarData);
            records.Add (RecordMgr.Instance.StageData);
            EventSys.Instance.SendEvent (ViewEvent.ShowMainMenu, _data, records);
        }

        /// <summary>
        /// Rolls whether the box being opened should hold the avatar. If an avatar box is already
        /// open the answer is always no. Otherwise the chance depends on how many coin boxes were
        /// already opened: none uses AvatarBoxPercent0, one uses AvatarBoxPercent1, and two or more
        /// keep 1, which always passes because Random.Range on floats can return at most 1. Among
        /// three boxes the third opening is therefore certain to be the avatar.
        /// </summary>
        private bool IsSelectAvatarBox()
        {
            var boxLeftCount = 0;
            foreach (var boxData in _data.AvatarBoxes)
            {
                if (boxData.BoxState == BoxState.avatar)
                {
                    return false;
                }
                if (boxData.BoxState == BoxState.coin)
                {
                    boxLeftCount++;
                }
            }
            var boxPercent = 1f;
            switch (boxLeftCount)
            {
                case 0:
                    boxPercent = GameUtil.GetConstantVal (ConstantId.AvatarBoxPercent0);
                    break;
                case 1:
                    boxPercent = GameUtil.GetConstantVal (ConstantId.AvatarBoxPercent1);
                    break;
            }
            //如果在概率之间，就代表随出来了。
            if (UnityEngine.Random.Range (0f, 1f) <= boxPercent)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True once any box in the current set has been revealed as the avatar.
        /// </summary>
        private bool IsAvatarBoxOpened()
        {
            foreach (var boxData in _data.AvatarBoxes)
            {
                if (boxData.BoxState == BoxState.avatar)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Swaps the contents of boxData with another unopened box so that the box the player
        /// picked matches the roll. If boxData is the avatar box it takes the last other unopened
        /// box; if not, it takes an unopened avatar-type box. When no candidate exists nothing
        /// changes.
        /// </summary>
        private void ExchangeAvatarBox(AvatarBoxData boxData)
        {
            AvatarBoxData compareBoxData = null;
            for (var i = 0; i < _data.AvatarBoxes.Count; i++)
            {
                if (_data.AvatarBoxes[i] != boxData)
                {
                    if (_data.AvatarBoxes[i].BoxState != BoxState.coin && _data.AvatarBoxes[i].BoxState != BoxState.avatar)
                    {
                        if (boxData.BoxType == BoxType.Avatar)
                        {
                            compareBoxData = _data.AvatarBoxes[i];
                        }
                        else
                        {
                            if (_data.AvatarBoxes[i].BoxType == BoxType.Avatar)
                            {
                                compareBoxData = _data.AvatarBoxes[i];
                            }
                        }
                    }
                }
            }
            if (compareBoxData == null)
            {
                return;
            }
            // A temporary copy is needed because Clone copies into the receiver; without it the
            // second Clone would copy boxData onto itself.
            var tmpBoxData = new AvatarBoxData ();
            tmpBoxData.Clone(compareBoxData);
            compareBoxData.Clone (boxData);
            boxData.Clone (tmpBoxData);
        }

        /// <summary>
        /// p1 is the box the player tapped. Already revealed boxes are ignored. The first reveal
        /// may move the avatar into or out of the tapped box through ExchangeAvatarBox so the
        /// result follows IsSelectAvatarBox, and any reveal after the avatar appeared is always
        /// coins. The reward is then granted and the view refreshed.
        /// </summary>
        private void OnOpenAvatarBox(object p1, object p2)
        {
            var boxData = p1 as AvatarBoxData;

            if (boxData.BoxState == BoxState.avatar || boxData.BoxState == BoxState.coin)
            {
                return;
            }

            if (!IsAvatarBoxOpened ())
            {
                if (IsSelectAvatarBox ())
                {
                    if (boxData.BoxType != BoxType.Avatar)
                    {
                        ExchangeAvatarBox (boxData);
                    }
                    boxData.BoxState = BoxState.avatar;
                }
                else
                {
                    if (boxData.BoxType == BoxType.Avatar)
                    {
                        ExchangeAvatarBox (boxData);
                    }
                    boxData.BoxState = BoxState.coin;
                }
            }
            else
            {
                boxData.BoxState = BoxState.coin;
            }
            // After any reveal every box still marked free becomes an ad box, so only the first
            // box in a set can be opened without an ad.
            foreach (var tmpBoxData in _data.AvatarBoxes)
            {
                if (tmpBoxData.BoxState == BoxState.freeBox)
                {
                    tmpBoxData.BoxState = BoxState.adBox;
                }
            }
            EventSys.Instance.SendEvent (LogicEvent.AddAvatarBoxReward, boxData);
            EventSys.Instance.SendEvent (ViewEvent.RefreshAvatarBoxView, _data.AvatarBoxes);
        }

        /// <summary>
        /// On a completed rewarded ad, p2 carries the avatar type and id that were chosen in
        /// OnClickSelectAvatar, and that avatar is granted.
        /// </summary>
        private void OnAvatarDelayAdClosed(object p1, object p2)
        {
            var isReward = (bool)p1;
            if (isReward)
            {
                var data = p2 as AvatarDelayData;
                EventSys.Instance.SendEvent (LogicEvent.AddAvatarDelayAdReward, data.aType, data.avatarId);
            }
        }

        /// <summary>
        /// Multiplies the stage reward once and hides the multiply button so the same win cannot be
        /// multiplied again.
        /// </summary>
        private void OnFightWinMultiAdClosed(object p1, object p2)
        {
            var isReward = (bool)p1;
            if (isReward)
            {
                EventSys.Instance.SendEvent (LogicEvent.StageMultiReward);
                EventSys.Instance.SendEvent (ViewEvent.FightWinHideBtnMulti);
            }
        }

        /// <summary>
        /// An ad-box open: p2 is the box to reveal, and it only opens when the ad was completed.
        /// </summary>
        private void OnAvatarShopAdClosed(object p1, object p2)
        {
            var isReward = (bool)p1;
            if (isReward)
            {
                OnOpenAvatarBox(p2, null);
            }
        }

        /// <summary>
        /// Builds a set of three boxes, two coin boxes worth 75 and 100 coins and one avatar box,
        /// reorders them with MathUtils.RandomSort and stores them in the fight data for the open
        /// handlers. Nothing is shown when every avatar is already collected.
        /// </summary>
        private void OnOpenAvatarBoxView(object p1, object p2)
        {
            if (IsAllAvatarCollected())
            {
                return;
            }

            List<AvatarBoxData> datas = new List<AvatarBoxData> ();
            AvatarBoxData data = new AvatarBoxData ();
            data.CoinCount = 75;
            data.BoxType = BoxType.Coin;
            data.BoxState = BoxState.freeBox;
            datas.Add (data);
            AvatarBoxData data1 = new AvatarBoxData ();
            data1.CoinCount = 100;
            data1.BoxType = BoxType.Coin;
            data1.BoxState = BoxState.freeBox;
            datas.Add (data1);
            AvatarBoxData data2 = new AvatarBoxData ();
            data2.AvatarType = GetRandomLeftAvatarType ();
            data2.AvatarConfig = GetRandomLeftAvatarConfig (data2.AvatarType);
            data2.BoxType = BoxType.Avatar;
            data2.BoxState = BoxState.freeBox;
            datas.Add (data2);
            // The avatar is registered as ad-offered before the view opens, which
            // GetRandomLeftAvatarType and GetRandomLeftAvatarConfig take into account on later
            // rolls.
            EventSys.Instance.SendEvent (LogicEvent.AddAdAvatar, data2.AvatarType, data2.AvatarConfig);
            datas = MathUtils.RandomSort (datas);
            _data.AvatarBoxes = datas;
            EventSys.Instance.SendEvent (ViewEvent.ShowAvatarBoxView, datas);
        }

        /// <summary>
        /// Compares the collected count of each avatar type with the number of configs for that
        /// type; a single type with items left makes the result false.
        /// </summary>
        private bool IsAllAvatarCollected()
        {
            foreach (AvatarType avatarType in Enum.GetValues(typeof(AvatarType)))
            {
                if(RecordMgr.Instance.CollectedAvatarCount(avatarType) < GameUtil.GetAvatarDataArr(avatarType).Length)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Owned gun ids counted against all gun table rows; duplicate ids in the record would make
        /// this report true early.
        /// </summary>
        private bool IsAllGunsCollected()
        {
            return RecordMgr.Instance.GunData.GunIds.Count >= PlayerGunTableData.Arr.Count;
        }
        /// <summary>
        /// Offers up to GunShopCount unowned guns in table order. When fewer are unowned, the first
        /// offer is repeated at the front until the list is full; with one unowned gun and a count
        /// of 3, the list holds that gun three times.
        /// </summary>
        private void OnOpenGunShop(object p1, object p2)
        {
            if (IsAllGunsCollected())
            {
                return;
            }
            var gunData = RecordMgr.Instance.GunData;
            //选3把没拥有的枪。
            var gunDatas = new List<PlayerGunTableData> ();
            foreach (var gun in PlayerGunTableData.Arr)
            {
                if (!gunData.GunIds.Contains(gun.GunId))
                {
                    gunDatas.Add (gun);
                    if (gunDatas.Count >= GameConstants.GunShopCount)
                    {
                        break;
                    }
                }
            }
            while(gunDatas.Count < GameConstants.GunShopCount)
            {
                gunDatas.Insert (0, gunDatas [0]);
            }
            EventSys.Instance.SendEvent (ViewEvent.ShowGunShopView, gunDatas, gunData);
        }

        /// <summary>
        /// The avatar view may put preview parts on the hero; closing it reapplies the avatar
        /// stored in the record.
        /// </summary>
        private void OnClickCloseAvatarView(object p1, object p2)
        {
            //穿戴回原衣服
            GameUtil.SetAvatar (_data.Hero, RecordMgr.Instance.AvatarData);
        }

        /// <summary>
        /// p1 is the avatar type and p2 the id. An owned avatar is worn at once; an ad-offered one
        /// starts a rewarded ad carrying both values so OnAvatarDelayAdClosed can grant it. Any
        /// other choice does nothing.
        /// </summary>
        private void OnClickSelectAvatar(object p1, object p2)
        {
            var avatarType = (AvatarType)p1;
            var avatarId = (int)p2;
            if (RecordMgr.Instance.IsCollectedAvatar(avatarType, avatarId))
            {
                EventSys.Instance.SendEvent (InputEvent.ChangeAvatar, avatarType, avatarId);
                return;
            }
            if (RecordMgr.Instance.IsAdAvatar (avatarType, avatarId))
            {
                var aData = new AvatarDelayData ();
                aData.aType = avatarType;
                aData.avatarId = avatarId;
                EventSys.Instance.SendEvent (LogicEvent.SDKShowRewardAdView, RewardVideoType.AvatarDelayAd, aData);
            }
        }

        /// <summary>
        /// A bomber car that reaches the hero damages the hero by 1, ignoring the fire-state check,
        /// and then takes int.MaxValue damage itself. A bomber car with no actors left is skipped.
        /// </summary>
        private void OnBomberCarAtt(object p1, object p2)
        {
            var bomberCar = p1 as EnemyBomberCar;
            if (bomberCar.Actors.Count == 0)
            {
                return;
            }
            OnBulletCollideWithHero (true, 1);
            OnBulletCollideCar (bomberCar, int.MaxValue);
        }

        /// <summary>
        /// Places a pooled hit effect at the world position in p2 and parents it to the struck
        /// enemy car so the effect moves with it.
        /// </summary>
        private void ShowHitEffect(object p1, object p2)
        {
            var enemyCar = p1 as EnemyCar;
            var pos = (Vector3)p2;
            var effect_Obj = PoolSys.Instance.CreateResource("Prefabs/Effects/HitEffect_A");
            var effect = effect_Obj.GetComponent<Effect>();
            effect.Init ("Prefabs/Effects/HitEffect_A");
            effect_Obj.transform.parent = enemyCar.transform;
            effect_Obj.transform.position = pos;
        }

        private void OnClickGm(object p1, object p2)
        {
            EventSys.Instance.SendEvent(ViewEvent.ShowGmView, RecordMgr.Instance.GmData);
        }

        /// <summary>
        /// When the skip ad was completed, the lose view is hidden, the result becomes Skip and the
        /// stage is counted as won. Stage info is then reloaded from the record, with a scene load
        /// when the chapter changed, and the round is torn down.
        /// </summary>
        private void OnFightSkip(object p1, object p2)
        {
            var isReward = (bool)p1;
            if (isReward)
            {
                EventSys.Instance.SendEvent (ViewEvent.HideFightLose);
                _data.Result = FightResult.Skip;
                EventSys.Instance.SendEvent (LogicEvent.StageWin);
                var record = RecordMgr.Instance.StageData;
                _data.SetStageInfo(StageTableData.Dic [record.NowStageId]);
                if (_data.ChapterInfo.Id != record.NowChapterId)
                {
                    _data.ChapterInfo = ChapterTableData.Dic [record.NowChapterId];
                    LoadFightScene (_data.ChapterInfo.SceneName);
                }
                // QuitFight brakes the hero car, and the following car-stopped and jump-out events
                // send a Skip result back to the main menu.
                QuitFight ();
                // With the new game-over flow the flag is set so the next car stop or scene load
                // starts the next round automatically.
                if (ABTestMgr.Instance.IsOpenNewGameOverFlowPath())
                {
                    _data.IsAutoSkip = true;
                }
            }
        }

        /// <summary>
        /// p1 is the gun table row to equip; choosing the gun already held does nothing. The new
        /// gun prefab comes from the pool, the old gun object goes back to the pool under its own
        /// ResPath, and the logic hero switches to the matching gun id.
        /// </summary>
        private void OnHeroChangeGun(object p1, object p2)
        {
            var data = p1 as PlayerGunTableData;
            if (_data.logicHero.Gun.Data.Id == data.Id)
            {
                return;
            }
            var gunPath = "Prefabs/Guns/" + GunTableData.Dic [data.GunId].Model;
            var gun_Obj = PoolSys.Instance.CreateResource (gunPath);
            gun_Obj.GetComponent<Gun> ().ResPath = gunPath;
            PoolSys.Instance.Recycling(_data.Hero.Gun.ResPath, _data.Hero.Gun.gameObject);
            _data.Hero.SetGun(gun_Obj.GetComponent<Gun>());
            _data.logicHero.ChangeGun (data.GunId);
        }

        /// <summary>
        /// Reached after QuitFight or a win brakes the hero car: loading is hidden, the hero climbs
        /// out and the rest camera is set. A loss then opens the main menu and an auto-skip starts
        /// the next round at once.
        /// </summary>
        private void OnHeroCarStopped(object p1, object p2)
        {
            EventSys.Instance.SendEvent (ViewEvent.HideLoading);
            _data.Hero.JumpOut ();
            EventSys.Instance.SendEvent (LogicEvent.SetRestCam);

            if (_data.Result == FightResult.Lose)
            {
                ShowMainMenu ();
            }
            if (_data.IsAutoSkip)
            {
                EventSys.Instance.SendEvent (ViewEvent.ShowLoading);
                OnClickPlay (null, null);
            }
        }

        /// <summary>
        /// Opens the guns view with the owned-gun record.
        /// </summary>
        private void OnClickGuns(object p1, object p2)
        {
            EventSys.Instance.SendEvent(ViewEvent.ShowGunsView, RecordMgr.Instance.GunData);
        }

        private void OnClickHome(object p1, object p2)
        {
            EventSys.Instance.SendEvent(ViewEvent.ShowHomeView);
        }

        private void OnClickAvatars(object p1, object p2)
        {
            var data = RecordMgr.Instance.AvatarData;
            EventSys.Instance.SendEvent(ViewEvent.ShowAvatarsView, data);
        }

        /// <summary>
        /// Starts the logic enemy's firing and the paired scene enemy's shooting animation
        /// together.
        /// </summary>
        private void OnEnemyStartShoot(object p1, object p2)
        {
            var lEnemy = p1 as LogicEnemy;
            lEnemy.StartFire();
            GetEnemy(lEnemy.uid).StartShoot();
        }

        /// <summary>
        /// Stops both halves of the enemy once its clip is empty.
        /// </summary>
        private void OnEnemyClipEmpty(object p1, object p2)
        {
            var lEnemy = p1 as LogicEnemy;
            lEnemy.StopFire();
            GetEnemy(lEnemy.uid).StopShoot();
        }

        /// <summary>
        /// When an enemy car begins to follow, the car's gun starts firing and each living
        /// passenger fires its first shot; cars already dead are ignored.
        /// </summary>
        private void OnEnemyCarStartFollow(object p1, object p2)
        {
            var enemyCar = p1 as EnemyCar;
            var leCar = GetLogicEnemyCar (enemyCar.Uid);
            if (leCar == null)
            {
                return;
            }
            leCar.StartFire ();
            foreach (var enemy in enemyCar.Actors)
            {
                var lEnemy = GetLogicEnemy (enemy.Uid);
                if (lEnemy != null)
                {
                    lEnemy.FirstFire ();
                }
            }
        }

        /// <summary>
        /// A car touching the ground in this way is destroyed outright. The null check keeps a car
        /// from being processed twice, because EnemyCarDied removes its logic object.
        /// </summary>
        private void OnGroundCollideWithCar(object p1, object p2)
        {
            var enemyCar = p1 as EnemyCar;
            var leCar = GetLogicEnemyCar (enemyCar.Uid);
            if (leCar != null)
            {
                AllPassengerDied (enemyCar);
                enemyCar.Broken (CarBrokenType.Body);
                EnemyCarDied (enemyCar, leCar);
                CheckAllEnemyDied ();
            }
        }

        /// <summary>
        /// p1 is the struck car and p2 the bullet power. The hit reaction plays even for a car
        /// whose logic object is already gone, while damage, the HP bar and death only apply while
        /// it is still tracked.
        /// </summary>
        private void OnBulletCollideCar(object p1, object p2)
        {
            var enemyCar = p1 as EnemyCar;
            enemyCar.BeHurt ();
            var power = (int)p2;
            var leCar = GetLogicEnemyCar (enemyCar.Uid);
            if (leCar == null)
            {
                return;
            }
            leCar.BeHurt (power);
            if (leCar.IsShowHp)
            {
                EventSys.Instance.SendEvent (ViewEvent.UpdateHpBarVal, leCar.uid, leCar.HpPercent);
            }
            if (leCar.State == ActorState.Dead)
            {
                AllPassengerDied (enemyCar);
                enemyCar.Broken (CarBrokenType.Body);
                EnemyCarDied (enemyCar, leCar);
                CheckAllEnemyDied ();
            }
        }

        /// <summary>
        /// Wheel hits damage the logic car through the wheel type, and the wheel shows the returned
        /// HP percent. A car killed this way breaks on the side of the hit wheel.
        /// </summary>
        private void OnBulletCollideWheel(object p1, object p2)
        {
            var wheel = p1 as Wheel;
            var power = (int)p2;
            var car = wheel.Car as EnemyCar;
            var leCar = GetLogicEnemyCar (car.Uid);
            if (leCar == null)
            {
                return;
            }
            var hpPercent = leCar.WheelBeHurt (power, wheel.WheelType);
            wheel.Behurt (hpPercent);
            if (leCar.State == ActorState.Dead)
            {
                AllPassengerDied (car);
                if (wheel.WheelType == WheelType.LeftMotorWheel) {
                    car.Broken (CarBrokenType.LeftMotorWheel);
                } else {
                    car.Broken (CarBrokenType.RightMotorWheel);
                }
                EnemyCarDied (car, leCar);
                CheckAllEnemyDied ();
                // The rollover focus plays at most once per fight and never after the fight is
                // won.
                if (_data.Result != FightResult.Win && (!_data.IsShowedSlowMotion))
                {
                    _data.IsShowedSlowMotion = true;
                    EventSys.Instance.SendEvent(LogicEvent.StartFocusRollover, car.transform);
                }
            }
        }

        /// <summary>
        /// The loop index never advances: EnemyDied removes the actor from car.Actors, so it always
        /// takes the first remaining actor until the list is empty.
        /// </summary>
        private void AllPassengerDied(EnemyCar car)
        {
            for (var i = 0; i < car.Actors.Count; )
            {
                var actor = car.Actors [0];
                var lActor = GetLogicEnemy (actor.Uid);
                EnemyDied ( lActor, actor as Enemy);
            }
        }

        /// <summary>
        /// Removes both halves of the car from the fight lists, counts the kill and returns the
        /// car's follow slot to the queue. It then refreshes aim and fight data, plays the car's
        /// bomb effect, removes its HP bar and vibrates. EnemyMgr may answer the death with a stage
        /// enemy id to spawn at once; a negative value means none.
        /// </summary>
        private void EnemyCarDied(EnemyCar car, LogicEnemyCar leCar)
        {
            _data.EData.EnemyCars.Remove (car);
            _data.EData.LogicEnemyCars.Remove (leCar);
            _enemyMgr.AddKilled ();
            _data.SetKilledCount (_enemyMgr.KilledCount);
            //K引导
            _data.TeachData.OnEnemyCarDied ();

            // Cars from queues other than normal hold -1 and never took a follow slot, so nothing
            // is returned for them.
            if (leCar.FollowPosIndex >= 0)
            {
                _data.EData.FollowPosIndex.Enqueue (leCar.FollowPosIndex);
            }
            RefreshAim (true);
            OnFightDataChanged (null, null);
            if (car.IsShowBomb)
            {
                CreateBombEffect (car.BoomPos);
            }
            if (leCar.IsShowHp)
            {
                EventSys.Instance.SendEvent (ViewEvent.DestroyHpBar, car.Uid);
            }
            var queue = _enemyMgr.OnEnemyDied (leCar.Queue, _data);
            if(queue >= 0)
            {
                CreateEnemy (queue);
            }
            OnVirbate ();
        }

        /// <summary>
        /// Pooled small bomb effect parented to the given transform at its origin.
        /// </summary>
        private void CreateBombEffect(Transform bombParent)
        {
            var effect_Obj = PoolSys.Instance.CreateResource( "Prefabs/Effects/eff_bomb_small_02");
            effect_Obj.transform.parent = bombParent;
            effect_Obj.transform.localPosition = Vector3.zero;
            effect_Obj.GetComponent<Effect> ().Init ("Prefabs/Effects/eff_bomb_small_02");
        }

        /// <summary>
        /// Same effect placed at a world position without a parent.
        /// </summary>
        private void CreateBombEffectAtPos(Vector3 pos)
        {
            var effect_Obj = PoolSys.Instance.CreateResource( "Prefabs/Effects/eff_bomb_small_02");
            effect_Obj.transform.position = pos;
            effect_Obj.GetComponent<Effect> ().Init ("Prefabs/Effects/eff_bomb_small_02");
        }

        /// <summary>
        /// Winning needs both all enemies dead and the hero alive, so a hero killed by the last
        /// shots cannot win.
        /// </summary>
        private void CheckAllEnemyDied()
        {
            if(_enemyMgr.IsAllEnemyDied() && _data.logicHero.State != ActorState.Dead)
            {
                OnWin ();
            }
        }

        /// <summary>
        /// Stops spawning and firing, hides the fight view, rolls the stage box progress and
        /// reports the win. Braking the car leads to the car-stopped and jump-out events, which
        /// show the results.
        /// </summary>
        private void OnAllEnemyDied()
        {
            _enemyMgr.Stop ();
            OnHeroStopFire (null, null);
            EventSys.Instance.SendEvent(ViewEvent.HideFight);
            _data.HeroCar.BrakeToStop();
            CalStageProgressBoxReward(_data.StageInfo);
            EventSys.Instance.SendEvent(LogicEvent.StageWin);
        }

        /// <summary>
        /// A missile that reaches the player car explodes on the car and deals a forced hit of 1.
        /// It is removed from the missile list first so the aim refresh no longer considers it.
        /// </summary>
        private void OnMissileCollideWithPlayerCar(object p1, object p2)
        {
            var missile = p1 as Missile;
            CreateBombEffect (_data.HeroCar.BoomPos);
            _data.EData.EnemyMissiles.Remove (missile);
            RefreshAim (true);
            OnBulletCollideWithHero (true, 1);
        }

        /// <summary>
        /// A missile shot down by the player explodes where it is and leaves the list.
        /// DestroyAllMissile depends on this removal to end its loop.
        /// </summary>
        private void OnMissileCollideWithPlayerBullet(object p1, object p2)
        {
            var missile = p1 as Missile;
            CreateBombEffectAtPos (missile.transform.position);
            _data.EData.EnemyMissiles.Remove (missile);
            RefreshAim (true);
            OnVirbate ();
        }

        /// <summary>
        /// p1 forces damage even when the hero is not firing, and p2 is the power. No damage is
        /// taken on stages up to NewBeeStage or while the hero is protected. When the hit kills the
        /// hero, the lose view opens and the end of the fight is reported as a loss.
        /// </summary>
        private void OnBulletCollideWithHero(object p1, object p2)
        {
            var force = (bool)p1;
            //如果不是开火状态就碰撞了。
            if (_data.logicHero.State != ActorState.Fire && (!force))
            {
                return;
            }

            //如果是指定战	
            if (_data.StageInfo.Id <= GameUtil.GetConstantVal (ConstantId.NewBeeStage))
            {
                return;
            }
            if (_data.logicHero.IsInProtected())
            {
                return;
            }
            var power = (int)p2;
            _data.logicHero.BeHurt (power);
            if (_data.logicHero.State == ActorState.Dead)
            {
                _data.Hero.PlayDied ();
                var stageData = RecordMgr.Instance.StageData;
                EventSys.Instance.SendEvent (ViewEvent.ShowFightLose, _data, stageData);
                EventSys.Instance.SendEvent (LogicEvent.SDKEndFight, FightResult.Lose);
            }
            OnVirbate ();
        }

        /// <summary>
        /// p1 is the body part hit and p2 the power. The logic enemy takes the damage and the scene
        /// enemy shows the returned HP percent. A kill on the head part also shows the headshot
        /// marker.
        /// </summary>
        private void OnBulletCollideActor(object p1, object p2)
        {
            var body = p1 as ActorBody;
            var power = (int)p2;
            var enemy = body.Actor as Enemy;
            var lEnemy = GetLogicEnemy (enemy.Uid);
            if (lEnemy == null)
            {
                return;
            }
            float hpPercent = lEnemy.BeHurt (power);
            enemy.BeHurt (hpPercent);
            if (lEnemy.State == ActorState.Dead)
            {
                EnemyDied (lEnemy, enemy);
                if (body.BodyType == BodyType.Head)
                {
                    EventSys.Instance.SendEvent (ViewEvent.ShowHeadShoot, body.transform.position);
                }
            }

            // A dead driver takes every passenger with it. Once a car has no actors left it breaks
            // and dies, and this check runs even when the hit did not kill anyone.
            var car = enemy.Car as EnemyCar;
            if (lEnemy.State == ActorState.Dead && enemy.IsCarDriver)
            {
                AllPassengerDied (car);
            }
            if (car.Actors.Count == 0)
            {
                car.Broken (CarBrokenType.Actor);
                var leCar = GetLogicEnemyCar (car.Uid);
                EnemyCarDied (car, leCar);
                CheckAllEnemyDied ();
            }
        }

        /// <summary>
        /// Moves the enemy from the car's living actors to its dead actors, plays its death and
        /// drops both halves from the fight lists. Callers that loop over car.Actors rely on this
        /// removal.
        /// </summary>
        private void EnemyDied(LogicEnemy lEnemy, Enemy enemy)
        {
            enemy.Car.Actors.Remove (enemy);
            enemy.Car.DeadActors.Add (enemy);
            enemy.PlayDied ();
            _data.EData.Enemys.Remove (enemy);
            _data.EData.LogicEnemys.Remove (lEnemy);
            RefreshAim (true);
        }

        /// <summary>
        /// Pushes the whole fight data to the view; used after shots, reloads and kills.
        /// </summary>
        private void OnFightDataChanged(object p1, object p2)
        {
            EventSys.Instance.SendEvent(ViewEvent.RefreshFightData, _data);
        }

        private void OnHeroClipEmpty(object p1, object p2)
        {
            _data.Hero.StopShoot ();
        }

        /// <summary>
        /// Once the hero is seated it is hidden and the car starts. Both auto flags are cleared
        /// here, and their loading screen is hidden here, so the next car stop does not start
        /// another round.
        /// </summary>
        private void OnHeroJumInEnd(object p1, object p2)
        {
            _data.logicHero.State = ActorState.Hide;
            _data.HeroCar.StartEngine ();
            if (_data.IsAutoReset)
            {
                _data.IsAutoReset = false;
                EventSys.Instance.SendEvent (ViewEvent.HideLoading);
            }
            if (_data.IsAutoSkip)
            {
                _data.IsAutoSkip = false;
                EventSys.Instance.SendEvent (ViewEvent.HideLoading);
            }
        }

        /// <summary>
        /// Decides what follows a jump-out after a round. A win parses the stage's Shop text as a
        /// ShopType, and Enum.Parse throws on text that names no member. The shop opens only if
        /// there is something left to collect; otherwise the win view shows directly. A Skip result
        /// returns to the main menu, and other results do nothing here.
        /// </summary>
        private void OnHeroJumOutEnd(object p1, object p2)
        {
            if (_data.Result == FightResult.Win)
            {
                var shopType = (ShopType)Enum.Parse (typeof(ShopType), _data.StageInfo.Shop);
                switch (shopType)
                {
                    case ShopType.Gun:
                        if (!IsAllGunsCollected())
                        {
                            OnOpenGunShop (null, null);
                            return;
                        }
                        break;
                    case ShopType.Avatar:
                        if (!IsAllAvatarCollected())
                        {
                            OnOpenAvatarBoxView (null, null);
                            return;
                        }
                        break;
                }
                EventSys.Instance.SendEvent (ViewEvent.ShowFightWin, _data);
            }
            else if (_data.Result == FightResult.Skip)
            {
                ShowMainMenu ();
            }
        }

        /// <summary>
        /// The shop and box views return to the win view only for a won fight.
        /// </summary>
        private void OnGunShopClosed(object p1, object p2)
        {
            if (_data.Result == FightResult.Win)
            {
                EventSys.Instance.SendEvent (ViewEvent.ShowFightWin, _data);
            }
        }

        private void OnCloseAvatarBox(object p1, object p2)
        {
            OnGunShopClosed (null, null);
        }

        /// <summary>
        /// Each hero bullet event asks for the firing direction again; the answer comes back
        /// through SetHeroFireDir.
        /// </summary>
        private void OnHeroCreateBullet(object p1, object p2)
        {
            EventSys.Instance.SendEvent(LogicEvent.RefreshFireDir);
        }

        /// <summary>
        /// p1 is the world point being aimed at. The shot leads the target by the car's forward
        /// motion: flight time is the z distance over bullet speed plus car speed, and the aim
        /// moves forward by that time multiplied by car speed. For a z distance of 20, a table
        /// speed of 1500 (1500/50 = 30) and a car speed of 10, the time is 0.5 and the aim moves 5
        /// units forward.
        /// </summary>
        private void OnSetHeroFireDir(object p1, object p2)
        {
            if (RecordMgr.Instance.GmData.DisableHeroBullet)
            {
                return;
            }
            var fireDir = ((Vector3)p1) - _data.Hero.Gun.Muzzle.position;
            float speed0 = (float)BulletTableData.Dic[_data.logicHero.Gun.Data.BulletId].Speed / 50f;
            var speed1 = _data.HeroCar.Controller.NowSpeed();
            var hitTimer = Mathf.Abs(fireDir.z) / (speed0 + speed1);

            var aimPos = ((Vector3)p1) + hitTimer * Vector3.forward * speed1;

            CreateBullet (_data.logicHero.Gun, _data.Hero.Gun, aimPos, (int)Layer.Player_Bullet);
            _data.Hero.Gun.Fire ();
            OnFightDataChanged (null, null);
        }

        /// <summary>
        /// Fires the gun mounted on the enemy car in p1 at the hero car's aim point, picking the
        /// missile aim point or the bullet aim point according to the bullet type.
        /// </summary>
        private void OnEnemyCarCreateBullet(object p1, object p2)
        {
            if (RecordMgr.Instance.GmData.DisableEnemyBullet)
            {
                return;
            }
            var lEnemyCar = p1 as LogicEnemyCar;
            var gun = GetEnemyCar(lEnemyCar.uid).GetCarGun();

            var isMissile = IsMissile (lEnemyCar.Gun.Data.BulletId);
            var aimPos = _data.HeroCar.GetAimedPos(isMissile).position;

            var targetDir = aimPos - gun.Muzzle.position;
            var aimPos2 = CalEnemyFireDest(targetDir, lEnemyCar.Gun.Data.BulletId);
            CreateBullet (lEnemyCar.Gun, gun, aimPos2, (int)Layer.Enemy_Bullet);
            gun.Fire ();
        }
        private bool IsMissile(int bulletId)
        {
            return BulletTableData.Dic[bulletId].IsMissile;
        }

        /// <summary>
        /// Leads the hero car: c = fireDir.z / (a - v2) * v2, where a is the table speed divided by
        /// 50 and v2 is the hero car's speed. With fireDir.z 10, a 20 and v2 10, c is 10 and the
        /// aim moves 10 units forward. When a equals v2 the division is by zero.
        /// </summary>
        private Vector3 CalEnemyFireDest(Vector3 fireDir, int bulletId)
        {
            var bullet = BulletTableData.Dic [bulletId];
            var aimPos = _data.HeroCar.GetAimedPos (bullet.IsMissile).position;
            var a = (float)bullet.Speed / 50f;
            var v2 = _data.HeroCar.Controller.Rb.velocity.magnitude;
            var c = fireDir.z / (a - v2) * v2;
            return (aimPos + c * Vector3.forward);
        }

        /// <summary>
        /// The same lead formula as CalEnemyFireDest, applied to an enemy actor's gun; an enemy no
        /// longer tracked does not fire.
        /// </summary>
        private void OnEnemyCreateBullet(object p1, object p2)
        {
            if (RecordMgr.Instance.GmData.DisableEnemyBullet)
            {
                return;
            }
            var lEnemy = p1 as LogicEnemy;
            var enemy = GetEnemy (lEnemy.uid);
            if (enemy != null)
            {
                var bullet = BulletTableData.Dic [lEnemy.Gun.Data.BulletId];
                var aimPos = _data.HeroCar.GetAimedPos (bullet.IsMissile).position;
                var targetDir = aimPos - enemy.Gun.Muzzle.position;

                var a = (float)bullet.Speed / 50f;
                var v2 = _data.HeroCar.Controller.Rb.velocity.magnitude;
                var c = targetDir.z / (a - v2) * v2;
                var aimPos2 = aimPos + c * Vector3.forward;

                CreateBullet (lEnemy.Gun, enemy.Gun, aimPos2, (int)Layer.Enemy_Bullet);
                enemy.Gun.Fire ();
            }
        }

        /// <summary>
        /// Picks a uniform value between min and max; with enableNegative the sign is flipped on
        /// roughly half of the calls.
        /// </summary>
        private float GetRandomVal(float min, float max, bool enableNegative)
        {
            var point = UnityEngine.Random.Range (0f, 1f);
            var val = Mathf.Lerp (min, max, point);
            if (enableNegative)
            {
                val *= UnityEngine.Random.Range(-1f, 1f) > 0f ? 1 : -1;   
            }
            return val;
        }

        /// <summary>
        /// Returns Euler angles used to spread a shot. shootCount is Ammo - AmmoLeft - 1, so with
        /// Ammo 30 and AmmoLeft 25 it is 4. The gun's curve at that count blends between the two
        /// AccuracyMin entries, and each axis is then drawn between that minimum and Accuracy.
        /// </summary>
        private Vector3 GetBulletAccuracy(LogicGun lGun, Gun gun, int layer)
        {
            var shootCount = lGun.Data.Ammo - lGun.AmmoLeft - 1;
            float accuracyMax = (float)lGun.Data.Accuracy;
            float accuracyMin0 = (float)lGun.Data.AccuracyMin [0];
            float accuracyMin1 = (float)lGun.Data.AccuracyMin [1];
            var point = gun.AccuracyCurve.Evaluate ((float)shootCount);
            var accuraryMin = Mathf.Lerp (accuracyMin1, accuracyMin0, point);
            // Enemy bullets stop following the curve once the stage has been fought before and use
            // the larger of the two minimum values instead.
            if (layer == (int)Layer.Enemy_Bullet && RecordMgr.Instance.StageData.NowStageFightCount > 0)
            {
                accuraryMin = Mathf.Max (accuracyMin0, accuracyMin1);
            }
            // The pitch offset is always negated, while the yaw offset takes a random sign.
            var xVal = this.GetRandomVal (accuraryMin, accuracyMax, false) * -1;
            var yVal = this.GetRandomVal (accuraryMin, accuracyMax, true);
            return new Vector3 (xVal, yVal, 0f);
        }

        /// <summary>
        /// Spawns a pooled bullet at the muzzle aimed at fireDest, turned by the accuracy spread,
        /// and fires it with the table speed and the gun power. Missiles also receive a path
        /// creator and the hero car as target and join the missile list that aiming reads.
        /// </summary>
        private void CreateBullet(LogicGun lGun, Gun gun, Vector3 fireDest, int layer)
        {
            var bulletId = lGun.Data.BulletId;
            var angle =  GetBulletAccuracy(lGun, gun, layer);
            var pos = gun.Muzzle.position;
            var dir = fireDest - pos;
            dir = Quaternion.Euler (angle) * dir;
            BulletTableData bulletData = BulletTableData.Dic [bulletId];
            var resPath = "Prefabs/Bullets/" + bulletData.Model;
            var bullet = PoolSys.Instance.CreateResource (resPath).GetComponent<Bullet>();
            bullet.Init(resPath);
            if (bullet is Missile)
            {
                var missile = bullet as Missile;
                missile.InitMissile (_data.HeroCar.transform, CreatePCreator (), gun.Index, fireDest);
                _data.EData.EnemyMissiles.Add (missile);
                RefreshAim (true);
            }
            bullet.Fire (dir.normalized, (float)bulletData.Speed, layer, pos, lGun.Data.Power);
        }

        /// <summary>
        /// Linear search by uid; returns null once the enemy has been removed by EnemyDied.
        /// </summary>
        private Enemy GetEnemy(int uid)
        {
            foreach (var item in _data.EData.Enemys)
            {
                if (item.Uid == uid)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search over scene cars by uid; null once EnemyCarDied has removed the car.
        /// </summary>
        private EnemyCar GetEnemyCar(int uid)
        {
            foreach (var item in _data.EData.EnemyCars)
            {
                if (item.Uid == uid)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// The logic hero decides whether firing can start. The shooting animation only starts in
        /// PrepareFire or Fire, and a reloading gun shows the reload hint instead.
        /// </summary>
        private void OnHeroStartFire(object p1, object p2)
        {
            _data.logicHero.StartFire();
            if (_data.logicHero.State == ActorState.PrepareFire || _data.logicHero.State == ActorState.Fire)
            {
                _data.Hero.StartShoot ();
            }
            else if(_data.logicHero.Gun.State == GunState.Reload)
            {
                EventSys.Instance.SendEvent (ViewEvent.ShowReload);
            }
        }

        /// <summary>
        /// Stops the logic and the animation together; OnAllEnemyDied also calls this at the end of
        /// a round.
        /// </summary>
        private void OnHeroStopFire(object p1, object p2)
        {
            _data.logicHero.StopFire();
            _data.Hero.StopShoot();
        }


        /// <summary>
        /// Starts a round in the loaded scene: resets fight data, seats the hero, reloads the gun
        /// fully, restarts EnemyMgr and works out the stage reward. The gun is swapped if the
        /// record's fight gun differs from the one held. It is also reached from auto-reset,
        /// auto-skip and NextFight, so it must leave no state from the previous round behind.
        /// </summary>
        private void OnClickPlay(object p1, object p2)
        {
            _data.Reset ();
            EventSys.Instance.SendEvent (LogicEvent.ResetPCarTarget);
            _data.Hero.JumpIn ();

            _data.logicHero.FastReload ();

            _enemyMgr.ReStart (_data);
            _data.CalStageReward ();

            if(_data.logicHero.Gun.Data.Id != RecordMgr.Instance.GetFightGunId())
            {
                var gunId = RecordMgr.Instance.GetFightGunId ();
                OnHeroChangeGun (PlayerGunTableData.Dic [gunId], null);
            }
            EventSys.Instance.SendEvent(ViewEvent.HideMainMenu);
            EventSys.Instance.SendEvent(ViewEvent.ShowFight, _data);
            EventSys.Instance.SendEvent(LogicEvent.SetFightCam);
            EventSys.Instance.SendEvent(LogicEvent.SDKStartFight);
        }

        private void OnClickSetting(object p1, object p2)
        {
            EventSys.Instance.SendEvent(ViewEvent.ShowSetting, RecordMgr.Instance.SettingData);
        }

        /// <summary>
        /// Debug win: every enemy is killed without the usual win check, then the win is applied
        /// directly.
        /// </summary>
        private void OnDebugFightWin(object p1, object p2)
        {
            ForceKillAllEnemys ();
            OnWin ();
        }

        /// <summary>
        /// Reports the win and ends the round, clears the missiles and only then sets the result;
        /// the result is read later by the jump-out and shop handlers.
        /// </summary>
        private void OnWin()
        {
            EventSys.Instance.SendEvent (LogicEvent.SDKEndFight, FightResult.Win);
            OnAllEnemyDied ();
            DestroyAllMissile ();
            _data.Result = FightResult.Win;
        }

        /// <summary>
        /// The index stays at zero because OnMissileCollideWithPlayerBullet removes each missile
        /// from the list before it is destroyed.
        /// </summary>
        private void DestroyAllMissile()
        {
            for(int i = 0; i < _data.EData.EnemyMissiles.Count; )
            {
                var missile = _data.EData.EnemyMissiles [i];
                OnMissileCollideWithPlayerBullet (missile, null);
                missile.DestroySelf ();
            }
        }

        /// <summary>
        /// Same removal pattern as AllPassengerDied: EnemyCarDied removes the car from EnemyCars,
        /// so the first car is taken each time until none are left. CheckAllEnemyDied is not called
        /// here, so no win follows.
        /// </summary>
        private void ForceKillAllEnemys()
        {
            for (var i = 0; i < _data.EData.EnemyCars.Count;)
            {
                var car = _data.EData.EnemyCars [0];
                var leCar = GetLogicEnemyCar (car.Uid);
                AllPassengerDied (car);
                car.Broken (CarBrokenType.Body);
                EnemyCarDied (car, leCar);
            }
        }

        /// <summary>
        /// Debug lose: a forced hit of 100 on the hero.
        /// </summary>
        private void OnDebugFightLose(object p1, object p2)
        {
            OnBulletCollideWithHero (true, 100);
        }


        /// <summary>
        /// Optional parameters let it be used as an event handler and also called directly; the
        /// phone only vibrates when the setting allows it.
        /// </summary>
        private void OnVirbate(object p1 = null, object p2 = null)
        {
            if (RecordMgr.Instance.SettingData.IsVibrate)
            {
                Handheld.Vibrate();
            }
        }

        /// <summary>
        /// Ignores loads of other scenes and any load before Enter. For the chapter scene it starts
        /// music, fills the pools, finds the Stage and builds the player car. It then auto-plays
        /// when a reset or skip asked for it, or opens the main menu and hides loading otherwise.
        /// </summary>
        protected override void OnSceneLoaded(object p1, object p2)
        {
            base.OnSceneLoaded (p1, p2);
            var sceneName = p1 as string;
            if (_data != null && sceneName.Equals (_data.ChapterInfo.SceneName))
            {
                AudioSys.Instance.PlayRandomBg(true);
                PreparePrefabs ();
                _data.Stage = UnityEngine.Object.FindObjectOfType<Stage> ();
                CreatePlayerCar ();
                if (_data.IsAutoReset)
                {
                    OnClickPlay (null, null);
                }
                else if (_data.IsAutoSkip)
                {
                    OnClickPlay (null, null);
                }
                else
                {
                    ShowMainMenu ();
                    EventSys.Instance.SendEvent (ViewEvent.HideLoading);
                }
            }
        }

        /// <summary>
        /// Fills the pools before play: 30 path creators, each bullet model with a positive
        /// PoolCount in that quantity, and 3 small bomb effects.
        /// </summary>
        private void PreparePrefabs()
        {
            PoolSys.Instance.Prepare ("Prefabs/Items/PathCreator", 30);
            var bullets = BulletTableData.Arr;
            foreach (var bullet in bullets)
            {
                if (bullet.PoolCount > 0)
                {
                    PoolSys.Instance.Prepare ("Prefabs/Bullets/" + bullet.Model, bullet.PoolCount);
                }

            }
            PoolSys.Instance.Prepare ("Prefabs/Effects/eff_bomb_small_02", 3);
            PrepareStage (_data.StageInfo);
        }

        private void PrepareStage(StageTableData stageData)
        {
        }

        /// <summary>
        /// Quitting by hand counts as a loss for this state but reports no result for the end of
        /// the fight.
        /// </summary>
        private void OnQuitFight(object p1, object p2)
        {
            _data.Result = FightResult.Lose;
            EventSys.Instance.SendEvent (LogicEvent.SDKEndFight, FightResult.None);
            QuitFight ();
        }

        private void OnFightLoseMainMenuAdClosed(object p1, object p2)
        {
            ResetFight ();
        }

        /// <summary>
        /// The auto-reset flag is set after ResetFight, which resets the data through
        /// LoadFightScene, so that OnSceneLoaded sees it and starts a round.
        /// </summary>
        private void OnResetFight(object p1, object p2)
        {
            ResetFight();
            if (ABTestMgr.Instance.IsOpenNewGameOverFlowPath())
            {
                _data.IsAutoReset = true;
            }
        }

        /// <summary>
        /// Clears the pools and reloads the chapter scene, then tears down the current round as a
        /// loss.
        /// </summary>
        private void ResetFight()
        {
            EventSys.Instance.SendEvent (ViewEvent.HideFightLose);
            PoolSys.Instance.RecyclingAll ();
            LoadFightScene (_data.ChapterInfo.SceneName);
            _data.Result = FightResult.Lose;
            QuitFight ();
        }

        /// <summary>
        /// Tears down a round: loading shown, fight and pause views hidden, spawning stopped, every
        /// enemy removed, the hero revived and the car braked. The braking leads to the car-stopped
        /// handler, which decides what happens next.
        /// </summary>
        private void QuitFight()
        {
            EventSys.Instance.SendEvent (ViewEvent.ShowLoading);
            EventSys.Instance.SendEvent(ViewEvent.HideFight);
            EventSys.Instance.SendEvent(ViewEvent.HideFightPause);
            _enemyMgr.Stop ();
            ForceKillAllEnemys ();
            _data.logicHero.Revival ();
            _data.Hero.CloseRagDoll ();
            _data.Hero.StopShoot ();
            _data.HeroCar.BrakeToStop ();
        }

        /// <summary>
        /// Coin reward grows with the stage id: floor(stageId * A + random between B and C). For
        /// stage 10 with A 2 and a roll of 5.5, the reward is floor(25.5) = 25.
        /// </summary>
        private int GetStageBoxCoinReward(int stageId)
        {
            float parameterA = GameUtil.GetConstantVal (ConstantId.StageBoxRewardParameterA);
            float parameterB = GameUtil.GetConstantVal (ConstantId.StageBoxRewardParameterB);
            float parameterC = GameUtil.GetConstantVal (ConstantId.StageBoxRewardParameterC);
            return Mathf.FloorToInt (stageId * parameterA + UnityEngine.Random.Range (parameterB, parameterC));
        }

        /// <summary>
        /// Prefers avatar types that still have items neither collected nor ad-offered. When none
        /// are left it falls back to a type with ad-offered items, and when there are none of those
        /// either it returns Trousers.
        /// </summary>
        private AvatarType GetRandomLeftAvatarType()
        {
            var leftCanCollectList = new List<AvatarType>();
            var leftCanAdCollectList = new List<AvatarType>();
            foreach (AvatarType avatarType in Enum.GetValues(typeof(AvatarType)))
            {
                var collectedAvatarCount = RecordMgr.Instance.CollectedAvatarCount(avatarType);
                var adsAvatarCount = RecordMgr.Instance.AdAvatarCount(avatarType);
                if (adsAvatarCount > 0)
                {
                    leftCanAdCollectList.Add(avatarType);
                }
                if (collectedAvatarCount + adsAvatarCount < GameUtil.GetAvatarDataArr(avatarType).Length)
                {
                    leftCanCollectList.Add(avatarType);
                }
            }
            if (leftCanCollectList.Count > 0)
            {
                var index = UnityEngine.Random.Range(0, leftCanCollectList.Count);
                return leftCanCollectList[index];
            }
            if (leftCanAdCollectList.Count > 0)
            {
                var index = UnityEngine.Random.Range(0, leftCanAdCollectList.Count);
                return leftCanAdCollectList[index];
            }

            return AvatarType.Trousers;
        }

        /// <summary>
        /// Returns null when the type is fully collected. When every remaining item is already
        /// ad-offered it returns the first ad-offered one again. Otherwise it returns the first
        /// config in table order that is neither collected nor ad-offered.
        /// </summary>
        private IAvatarPart GetRandomLeftAvatarConfig(AvatarType aType)
        {
            var avatarConfigIds = RecordMgr.Instance.AvatarData.CollectedAvatarIds[aType.ToString()];
            var configs = GameUtil.GetAvatarDataArr(aType);
            if (avatarConfigIds.Count >= configs.Length)
            {
                return null;
            }
            var adCollectedAvatarConfigIds = RecordMgr.Instance.AvatarData.AdAvatarIds [aType.ToString ()];
            if (adCollectedAvatarConfigIds.Count + avatarConfigIds.Count >= configs.Length)
            {
                return GameUtil.GetAvatarData (aType, adCollectedAvatarConfigIds [0]);
            }
            foreach (var config in configs)
            {
                if (!adCollectedAvatarConfigIds.Contains(config.Rid) && !avatarConfigIds.Contains(config.Rid))
                {
                    return config;
                }
            }
            return null;
        }

        /// <summary>
        /// Sets up the progress bar from the stored progress to the stored progress plus one step.
        /// When the end reaches the full value a reward is rolled: coins from the stage id and a
        /// random avatar, registered as ad-offered when one exists. For a progress of 60, a step of
        /// 20 and a full value of 80, ProgressTo is 80 and a reward is rolled.
        /// </summary>
        private void CalStageProgressBoxReward(StageTableData stageData)
        {
            _data.BoxRewardData = new StageBoxRewardData ();
            _data.BoxRewardData.ProgressFrom = RecordMgr.Instance.StageData.StageBoxProgress;
            _data.BoxRewardData.ProgressTo = RecordMgr.Instance.StageData.StageBoxProgress + GameUtil.GetConstantInt (ConstantId.StageBoxRewardProgress);
            if (_data.BoxRewardData.ProgressTo >= GameUtil.GetConstantVal (ConstantId.StageBoxRewardFullVal))
            {
                _data.BoxRewardData.CoinCount = GetStageBoxCoinReward (stageData.Id);
                _data.BoxRewardData.AvatarType = GetRandomLeftAvatarType();
                _data.BoxRewardData.Config = GetRandomLeftAvatarConfig(_data.BoxRewardData.AvatarType);
                if (_data.BoxRewardData.Config != null)
                {
                    EventSys.Instance.SendEvent(LogicEvent.AddAdAvatar, _data.BoxRewardData.AvatarType, _data.BoxRewardData.Config);
                }
            }
        }

        /// <summary>
        /// Debug: fills the stored progress to the full value, rolls the box and shows it at once.
        /// </summary>
        private void OnDebugStageBox(object p1, object p2)
        {
            var fullVal = GameUtil.GetConstantVal (ConstantId.StageBoxRewardFullVal);
            RecordMgr.Instance.StageData.StageBoxProgress = Mathf.FloorToInt(fullVal);
            CalStageProgressBoxReward (_data.StageInfo);
            EventSys.Instance.SendEvent(ViewEvent.ShowBoxRewardView, _data.BoxRewardData);

        }

        /// <summary>
        /// The box reward is only granted for a completed ad, after which the flow returns to the
        /// win view with the box spent.
        /// </summary>
        private void OnStageBoxRewardAdClosed(object p1, object p2)
        {
            var isReward = (bool)p1;
            if (isReward)
            {
                EventSys.Instance.SendEvent (LogicEvent.AddStageBoxReward, _data.BoxRewardData);
                EventSys.Instance.SendEvent (ViewEvent.HideBoxRewardView);
                _data.BoxRewardData.ProgressTo = 0;
                EventSys.Instance.SendEvent (ViewEvent.ShowFightWin, _data);
            }
        }

        /// <summary>
        /// Moves the fight data to the stage stored in the record and loads the new chapter scene
        /// only when the chapter changed; unlike NextFight, it never starts a round.
        /// </summary>
        private void NextFightAbs()
        {
            var record = RecordMgr.Instance.StageData;
            _data.SetStageInfo(StageTableData.Dic [record.NowStageId]);
            if (_data.ChapterInfo.Id != record.NowChapterId)
            {
                _data.ChapterInfo = ChapterTableData.Dic [record.NowChapterId];
                LoadFightScene (_data.ChapterInfo.SceneName);
            }
        }

        private void OnClickFightWinViewMulti(object p1, object p2)
        {
            EventSys.Instance.SendEvent (LogicEvent.SDKShowRewardAdView, RewardVideoType.FightWinMultiReward);
        }

        /// <summary>
        /// The box view only opens when the reward holds items and the progress reached the full
        /// value; otherwise the click does nothing.
        /// </summary>
        private void OnClickFightWinViewBox(object p1, object p2)
        {
            if (_data.BoxRewardData.ItemCount > 0)
            {
                if (_data.BoxRewardData.ProgressTo >= GameUtil.GetConstantInt (ConstantId.StageBoxRewardFullVal))
                {
                    EventSys.Instance.SendEvent (ViewEvent.HideFightWin);
                    EventSys.Instance.SendEvent (ViewEvent.ShowBoxRewardView, _data.BoxRewardData);
                }
            }
        }

        /// <summary>
        /// Same box check as OnClickFightWinViewBox, but without a box it moves to the recorded
        /// stage and returns to the main menu.
        /// </summary>
        private void OnClickFightWinViewLast(object p1, object p2)
        {
            if (_data.BoxRewardData.ItemCount > 0)
            {
                if (_data.BoxRewardData.ProgressTo >= GameUtil.GetConstantInt (ConstantId.StageBoxRewardFullVal))
                {
                    EventSys.Instance.SendEvent (ViewEvent.HideFightWin);
                    EventSys.Instance.SendEvent (ViewEvent.ShowBoxRewardView, _data.BoxRewardData);
                    return;
                }
            }
            NextFightAbs ();
            ShowMainMenu ();
        }

        /// <summary>
        /// The main-menu choice runs through an interstitial; the flow continues in
        /// OnFightWinMainMenuAdClosed.
        /// </summary>
        private void OnClickFightWinViewBackMainMenu(object p1, object p2)
        {
            EventSys.Instance.SendEvent (LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickWinMainMenu);
        }

        /// <summary>
        /// The next-stage choice continues in OnFightWinNextAdClosed once the interstitial closes.
        /// </summary>
        private void OnClickFightWinViewNext(object p1, object p2)
        {
            EventSys.Instance.SendEvent (LogicEvent.SDKShowInterstitialAdView, InterstitialType.ClickNext);
        }

        /// <summary>
        /// With the new game-over flow and a stage that is not the chapter's last, play continues
        /// straight into the next stage. The last stage of a chapter, or the old flow, goes to the
        /// main menu.
        /// </summary>
        private void OnFightWinNextAdClosed(object p1, object p2)
        {
            var isCurChapterLastStage = _data.StageInfo.Id == _data.ChapterInfo.StagesTo;
            if (ABTestMgr.Instance.IsOpenNewGameOverFlowPath () && (!isCurChapterLastStage))
            {
                NextFight ();
            }
            else
            {
                NextFightAbs ();
                ShowMainMenu ();
            }
        }

        private void OnFightWinMainMenuAdClosed(object p1, object p2)
        {
            NextFightAbs ();
            ShowMainMenu ();
        }

        /// <summary>
        /// When the chapter changes, only the scene load is started and control returns;
        /// OnSceneLoaded then decides between auto-play and the main menu. In the same chapter the
        /// next round starts at once.
        /// </summary>
        private void NextFight()
        {
            var record = RecordMgr.Instance.StageData;
            _data.SetStageInfo(StageTableData.Dic [record.NowStageId]);
            if (_data.ChapterInfo.Id != record.NowChapterId)
            {
                _data.ChapterInfo = ChapterTableData.Dic [record.NowChapterId];
                LoadFightScene (_data.ChapterInfo.SceneName);
                return;
            }

            OnClickPlay (null, null);
        }

        /// <summary>
        /// Resets data and views, then asks for the scene to load. An ArgumentException raised
        /// while the load event is handled is caught, and the round is torn down with loading
        /// hidden again.
        /// </summary>
        private void LoadFightScene(string sceneName)
        {
            _data.Reset ();
            OnFightDataChanged (null, null);
            EventSys.Instance.SendEvent (ViewEvent.HideFightWin);
            EventSys.Instance.SendEvent (ViewEvent.ShowLoading);
            try
            {
                EventSys.Instance.SendEvent(LogicEvent.SceneLoadStart, sceneName, false);
                OnFightDataChanged (null, null);
            }
            catch (ArgumentException)
            {
                QuitFight ();
                EventSys.Instance.SendEvent(ViewEvent.HideLoading);
            }
        }

        /// <summary>
        /// Stops physics stepping and timers. p1 says whether the pause view should show; the
        /// Escape path in GameUpdate passes false and opens the quit view instead.
        /// </summary>
        private void OnPauseFight(object p1, object p2)
        {
            Physics.autoSimulation = false;
            EventSys.Instance.SendEvent (LogicEvent.TimerPause);
            if ((bool)p1)
            {
                EventSys.Instance.SendEvent(ViewEvent.ShowFightPause, RecordMgr.Instance.SettingData);   
            }
        }

        /// <summary>
        /// Restores physics stepping and timers stopped by OnPauseFight.
        /// </summary>
        private void OnFightPauseResume(object p1, object p2)
        {
            Physics.autoSimulation = true;
            EventSys.Instance.SendEvent(LogicEvent.TimerResume);
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Destroys the four fight views when the state is left.
        /// </summary>
        public override void Leave()
        {
            base.Leave();
            ViewSys.Instance.DestroyView (ViewType.Fight);
            ViewSys.Instance.DestroyView (ViewType.FightWin);
            ViewSys.Instance.DestroyView (ViewType.FightLose);
            ViewSys.Instance.DestroyView (ViewType.FightPause);
        }

        /// <summary>
        /// Per-frame tick. The logic hero, logic enemies and logic cars update in turn, and HP bars
        /// follow their cars. Then any due stage enemy is spawned (a negative id means none) and
        /// aim is refreshed. The foreach loops would throw if an Update removed an entry from the
        /// list being iterated.
        /// </summary>
        public override void GameUpdate()
        {
            if (_data == null)
            {
                return;
            }
            if (_data.logicHero != null)
            {
                _data.logicHero.Update ();
            }
            if (_data.EData.LogicEnemys != null)
            {
                foreach (var enemy in _data.EData.LogicEnemys)
                {
                    enemy.Update ();
                }
            }
            if (_data.EData.LogicEnemyCars != null)
            {
                foreach (var car in _data.EData.LogicEnemyCars)
                {
                    car.Update ();
                    if (car.IsShowHp)
                    {
                        var enemyCar = GetEnemyCar (car.uid);
                        EventSys.Instance.SendEvent (ViewEvent.UpdateHpBarPos, enemyCar.Uid, enemyCar.HpBarPos.position);
                    }
                }
            }
            var enemyInTime = _enemyMgr.GetNextEnemyInTime (_data);
            CreateEnemy (enemyInTime);
            RefreshAim ();

            // Tab opens the GM view on keyboard builds.
            if (Input.GetKeyDown (KeyCode.Tab))
            {
                EventSys.Instance.SendEvent (InputEvent.ClickGm);   
            }
            // Escape pauses without the pause view and opens the quit view, unless the quit view
            // is already showing.
            if (Input.GetKeyDown (KeyCode.Escape) && !ViewSys.Instance.IsViewShowing (ViewType.Quit))
            {
                EventSys.Instance.SendEvent (InputEvent.FightPause, false, null);
                EventSys.Instance.SendEvent (ViewEvent.ShowQuitView);
            }
            EventSys.Instance.SendEvent (LogicEvent.RefreshHeroRot);
        }

        /// <summary>
        /// A refresh is needed while the current target is on screen, while any missile is in
        /// flight, or while a bomber car is present.
        /// </summary>
        private bool IsForceRefresAim()
        {
            if(_data.AimedTrans != null)
            {
                if (GameUtil.IsPosInCamera (_data.AimedTrans.position, Camera.main))
                {
                    return true;
                }
            }

            if(_data.EData.EnemyMissiles.Count > 0)
            {
                return true;
            }

            foreach (var car in _data.EData.EnemyCars)
            {
                if (car != null)
                {
                    if (car is EnemyBomberCar)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Without the force flag the target is only recomputed when IsForceRefresAim allows it.
        /// With auto aim on, the target is sent to the view on every call, including every frame
        /// from GameUpdate.
        /// </summary>
        private void RefreshAim(bool forceRefresh = false)
        {
            if (!forceRefresh)
            {
                forceRefresh = IsForceRefresAim ();
            }
            if (forceRefresh)
            {
                RefreshAimTrans (); 
            }
            if (RecordMgr.Instance.SettingData.IsAutoAim)
            {
                EventSys.Instance.SendEvent(ViewEvent.RefreshAim, _data.AimedTrans);   
            }
        }

        /// <summary>
        /// Spawns the stage enemy row for the given id, fitting its actor list to SeatCount when
        /// that is not negative. With ids [4, 5, 6] and SeatCount 2 one random id is dropped, and
        /// with SeatCount 5 two random existing ids are repeated.
        /// </summary>
        private void CreateEnemy(int stageEnemyId)
        {
            if (stageEnemyId >= 0)
            {
                var enemyData = StageEnemyTableData.Dic [stageEnemyId];
                var cEnemys = enemyData.EnemyId;
                if (enemyData.SeatCount >= 0)
                {
                    var enemysList = new List<int>();
                    enemysList.AddRange (enemyData.EnemyId);
                    while (enemysList.Count > enemyData.SeatCount)
                    {
                        var index = UnityEngine.Random.Range (0, enemysList.Count);
                        enemysList.RemoveAt (index);
                    }
                    while (enemysList.Count < enemyData.SeatCount)
                    {
                        var index = UnityEngine.Random.Range (0, enemysList.Count);
                        enemysList.Add (enemysList [index]);
                    }
                    cEnemys = enemysList.ToArray ();
                }
                CreateEnemy (enemyData.CarId, cEnemys, enemyData.Queue);
                RefreshAim (true);
            }
        }

        /// <summary>
        /// Builds one enemy car and its crew, creating each scene object with its logic twin under
        /// one uid and setting difficulty from the stage's fight count. Normal-queue cars take a
        /// follow slot from the queue and keep the index so EnemyCarDied can return it. A normal
        /// car spawned while no slot is queued makes Dequeue throw.
        /// </summary>
        private void CreateEnemy(int carId, int[] enemyIds, int queue)
        {
            var posAtHero = Vector3.zero;
            var followPosIndex = -1;
            if (queue == (int)EnemyQueue.Normal)
            {
                followPosIndex = _data.EData.FollowPosIndex.Dequeue();
                posAtHero = _data.HeroCar.FollowPos [followPosIndex].localPosition;
            }
            var scale = GameUtil.GetGunReloadScale (RecordMgr.Instance.StageData.NowStageFightCount);
            EnemyCarTableData eCarData = EnemyCarTableData.Dic [carId];
            // The random side decides both the spawn position and, through SetInitPos, the side
            // the car enters from.
            bool isLeftStart = UnityEngine.Random.Range (-1f, 1f) > 0f;
            var startPos = GetBirthPos (isLeftStart, queue);
            int modelIndex = UnityEngine.Random.Range (0, eCarData.Models.Length);
            var resPath = "Prefabs/Cars/" + eCarData.Models[modelIndex];
            var enemyCar = PoolSys.Instance.CreateResource (resPath).GetComponent<EnemyCar>();
            enemyCar.SetInitPos (startPos, isLeftStart);
            enemyCar.PrefabName = resPath;
            enemyCar.SetPCreator (CreatePCreator ());
            enemyCar.SetTarget (_data.HeroCar, posAtHero);

            if (enemyCar is EnemyBomberCar)
            {
                // Bomber cars follow one of the two bomber traces on the hero car, chosen at
                // random.
                var route = UnityEngine.Random.Range(-1f, 1f) > 0f ? _data.HeroCar.BomberTraceLeft : _data.HeroCar.BomberTraceRight;
                (enemyCar as EnemyBomberCar).SetTrace (route);
            }
            enemyCar.Init ();
            _data.EData.EnemyCars.Add (enemyCar);

            var leCar = new LogicEnemyCar (eCarData.Id, eCarData.GunId);
            leCar.FollowPosIndex = followPosIndex;
            leCar.Queue = queue;
            _data.EData.LogicEnemyCars.Add (leCar);
            // The scene car takes the uid of its logic car, which every later lookup relies on.
            enemyCar.Uid = leCar.uid;
            leCar.SetDifficuty (scale);
            foreach (var cur in enemyIds)
            {
                EnemyActorTableData eData = EnemyActorTableData.Dic [cur];
                var lEnemy = new LogicEnemy (eData);
                lEnemy.SetDifficuty (scale);
                _data.EData.LogicEnemys.Add (lEnemy);
                Enemy enemy = CreateEnemyActor (eData, enemyCar, lEnemy);
                _data.EData.Enemys.Add (enemy);
            }
            if (eCarData.ShowHp)
            {
                EventSys.Instance.SendEvent (ViewEvent.CreateHpBar, enemyCar.Uid);
            }
        }

        /// <summary>
        /// Takes a pooled path creator and resets it to the world origin before handing it to a car
        /// or missile.
        /// </summary>
        private PathCreation.PathCreator CreatePCreator()
        {
            var pCreator_obj = PoolSys.Instance.CreateResource ("Prefabs/Items/PathCreator");
            pCreator_obj.transform.position = Vector3.zero;
            return pCreator_obj.GetComponent<PathCreation.PathCreator>();
        }

        /// <summary>
        /// Helicopters appear 5 units above the hero car's helicopter point. Other cars appear
        /// behind the hero car by CreateEnemyDelay, raised by CreateEnmeyUpDiff and moved sideways
        /// by CreateEnemyDiff.
        /// </summary>
        private Vector3 GetBirthPos(bool isLeft, int queue)
        {
            if (queue == (int)EnemyQueue.Helicopter)
            {
                return _data.HeroCar.HelicPos.position + Vector3.up * 5f;
            }
            return _data.HeroCar.transform.position + Vector3.back * GameUtil.GetConstantVal (ConstantId.CreateEnemyDelay)
            + Vector3.up * GameUtil.GetConstantVal (ConstantId.CreateEnmeyUpDiff)
            +  ( isLeft ? Vector3.left : Vector3.right) * GameUtil.GetConstantVal (ConstantId.CreateEnemyDiff);
        }

        /// <summary>
        /// Builds an enemy from a random model, gives it the logic enemy's uid, seats it in the
        /// car, equips the logic gun's model and adds a random helmet when the table lists any.
        /// </summary>
        private Enemy CreateEnemyActor(EnemyActorTableData eData, EnemyCar eCar, LogicEnemy lEnemy)
        {
            int modelIndex = UnityEngine.Random.Range (0, eData.Models.Length);
            var res_path = "Prefabs/Actors/"+eData.Models[modelIndex];
            var enemy = PoolSys.Instance.CreateResource(res_path).GetComponent<Enemy>();
            enemy.PrefabPath = res_path;
            enemy.Uid = lEnemy.uid;
            eCar.FillActor (enemy);

            var gData = lEnemy.Gun.Data;
            var gun_path = "Prefabs/Guns/" + gData.Model;
            var gun = PoolSys.Instance.CreateResource (gun_path).GetComponent<Gun>();
            gun.ResPath = gun_path;
            enemy.SetGun (gun);

            if (eData.HelmetModels.Length != 0)
            {
                var helmetIndex = UnityEngine.Random.Range (0, eData.HelmetModels.Length);
                var helmetName = eData.HelmetModels[helmetIndex];
                var helmet_path = "Prefabs/EnemyHelmets/" + helmetName;
                var helmet = PoolSys.Instance.CreateResource(helmet_path);
                helmet.GetComponent<EnemyHelmet>().Init(helmet_path);
                enemy.SetHelmet (helmet);
            }
            enemy.Init ();
            return enemy;
        }


        /// <summary>
        /// Builds the player side at the stage birth point. The car is instantiated from Resources
        /// rather than taken from the pool, while the hero and its gun come from the pool. The hero
        /// wears the stored avatar and is seated, and a logic hero with id 0 is made for the
        /// record's fight gun. The stage is then initialised with the chapter and car.
        /// </summary>
        private void CreatePlayerCar()
        {
            var gunId = RecordMgr.Instance.GetFightGunId();
            var birthPos = _data.Stage.BirthPos.position;
            var carObj = UnityEngine.Object.Instantiate (Resources.Load ("Prefabs/Cars/PlayerCar")) as GameObject;
            carObj.transform.position = birthPos;
            _data.HeroCar = carObj.GetComponent<PlayerCar> ();
            _data.HeroCar.Init ();
            _data.HeroCar.PrefabName = "Prefabs/Cars/PlayerCar";

            var heroObj = PoolSys.Instance.CreateResource("Prefabs/Actors/Hero");
            _data.Hero = heroObj.GetComponent<Hero> ();
            _data.Hero.Init ();
            GameUtil.SetAvatar (_data.Hero, RecordMgr.Instance.AvatarData);
            _data.HeroCar.FillActor (_data.Hero);

            var gunData = GunTableData.Dic [gunId];
            var gunPath = "Prefabs/Guns/" + gunData.Model;
            var gun = PoolSys.Instance.CreateResource (gunPath).GetComponent<Gun> ();
            gun.ResPath = gunPath;
            _data.Hero.SetGun (gun);

            _data.HeroCar.SetPCreator (CreatePCreator ());
            _data.logicHero = new LogicHero (0, gunId);
            EventSys.Instance.SendEvent (LogicEvent.InitStage, _data.ChapterInfo, carObj.transform);
            EventSys.Instance.SendEvent (LogicEvent.SetRestCam);
        }

        /// <summary>
        /// Auto-aim priority: first the missile furthest along z, if its aim point is on screen;
        /// then the first actor of the first bomber car, if on screen. With neither, a reselect is
        /// requested while the fight view is showing, and null is returned.
        /// </summary>
        private Transform GetAdvancedAim()
        {
            Missile missile = null;
            var zValue = float.MinValue;
            foreach (var item in _data.EData.EnemyMissiles)
            {
                if (item.transform.position.z > zValue)
                {
                    missile = item;
                    zValue = item.transform.position.z;
                }
            }
            if (missile != null)
            {
                if (GameUtil.IsPosInCamera (missile.AimedPos.position, Camera.main))
                {
                    return missile.AimedPos;
                }
            }

            EnemyCar bomberCar = null;
            foreach (var car in _data.EData.EnemyCars)
            {
                if (car != null)
                {
                    if (car is EnemyBomberCar)
                    {
                        bomberCar = car;
                        break;
                    }
                }
            }
            if (bomberCar != null)
            {
                if (bomberCar.Actors.Count > 0)
                {
                    if (GameUtil.IsPosInCamera (bomberCar.Actors[0].AimedPos.position, Camera.main))
                    {
                        return bomberCar.Actors[0].AimedPos;
                    }
                }
            }
            //没有
            if (ViewSys.Instance.IsViewShowing(ViewType.Fight))
            {
                EventSys.Instance.SendEvent (LogicEvent.ForceReSelect);
            }
            return null;
        }

        /// <summary>
        /// A null result leaves the previous target in place; the aim time only changes when a
        /// target is found.
        /// </summary>
        private void RefreshAimTrans()
        {
            var aimedTrans = GetAdvancedAim ();
            if (aimedTrans != null)
            {
                _data.AimedTrans = aimedTrans;
                _data.LastAimTime = TimerSys.Instance.time;
            }
        }

        private void RefreshAimTrans_Old()
        {
            EnemyCar enemyCar = null;
            var minDis = float.MaxValue;
            foreach (var car in _data.EData.EnemyCars)
            {
                if (car != null)
                {
                    var dis =  Vector3.Distance(car.transform.position, _data.HeroCar.transform.position);
                    if (dis < minDis)
                    {
                        minDis = dis;
                        enemyCar = car;
                    }
                    if (car is EnemyBomberCar)
                    {
                        enemyCar = car;
                        break;
                    }
                }
            }
            if (enemyCar != null)
            {
                var aHp = GetLogicEnemyCar(enemyCar.Uid).Hp;
                //找出最后一个HP比它还低的敌人。
                Actor aimActor = null;
                var determined = false;
                LogicEnemy driver = null;
                foreach (var actor in enemyCar.Actors)
                {
                    var lEnemy = GetLogicEnemy (actor.Uid);
                    if (lEnemy != null)
                    {
                        if (aHp > lEnemy.Hp)
                        {
                            aimActor = actor;
                            determined = true;
                        }
                        if((actor as Enemy).IsCarDriver)
                        {
                            driver = lEnemy;
                        }
                    }
                }
                if (determined)
                {
                    if (aimActor != null)
                    {
                        if (driver != null)
                        {
                            if (driver.Hp <= aHp)
                            {
                                aimActor = GetEnemy (driver.uid);
                            }
                        }
                        _data.AimedTrans = aimActor.AimedPos;
                    }
                }
                else
                {
                    //没有提示直到车子打爆。
                    if (enemyCar.AimedPos.Count > 0)
                    {
                        _data.AimedTrans = enemyCar.AimedPos [0];
                    }
                }
            }
            else
            {
                _data.AimedTrans = null;
            }
            _data.LastAimTime = TimerSys.Instance.time;
        }

        /// <summary>
        /// Linear search by uid; null once EnemyDied has removed the logic enemy.
        /// </summary>
        private LogicEnemy GetLogicEnemy(int uid)
        {
            foreach (var item in _data.EData.LogicEnemys)
            {
                if (item.uid == uid)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Linear search over logic cars by uid; null after EnemyCarDied.
        /// </summary>
        private LogicEnemyCar GetLogicEnemyCar(int uid)
        {
            foreach (var item in _data.EData.LogicEnemyCars)
            {
                if (item.uid == uid)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// p1 is a screen position. Every on-screen aim point of every car and actor is converted
        /// with UIUtils.WorldToFairyguiPos, and the closest becomes the target. When nothing is on
        /// screen the previous target stays.
        /// </summary>
        private void OnSelectNormalTarget(object p1, object p2)
        {
            var screenPos = (Vector3)p1;
            var minDis = float.MaxValue;
            foreach (var car in _data.EData.EnemyCars)
            {
                foreach (var item in car.AimedPos)
                {
                    if (GameUtil.IsPosInCamera (item.position, Camera.main))
                    {
                        var fairyguiPos = UIUtils.WorldToFairyguiPos (item.position);
                        var dis = Vector3.Distance (screenPos, fairyguiPos);
                        if (dis < minDis)
                        {
                            _data.AimedTrans = item;
                            minDis = dis;
                        }
                    }
                }
                foreach (var actor in car.Actors)
                {
                    if (GameUtil.IsPosInCamera (actor.AimedPos.position, Camera.main))
                    {
                        var fairyguiPos = UIUtils.WorldToFairyguiPos (actor.AimedPos.position);
                        var dis = Vector3.Distance (screenPos, fairyguiPos);
                        if (dis < minDis)
                        {
                            _data.AimedTrans = actor.AimedPos;
                            minDis = dis;
                        }
                    }
                }
            }
            if ((_data.AimedTrans != null) && RecordMgr.Instance.SettingData.IsAutoAim)
            {
                _data.LastAimTime = TimerSys.Instance.time;
                EventSys.Instance.SendEvent(ViewEvent.RefreshAim, _data.AimedTrans);   
            }
        }

        /// <summary>
        /// The drag position in p1 is not used; ending a drag just reruns the auto-aim priority.
        /// </summary>
        private void OnAimDragEnd(object p1, object p2)
        {
            var data = (Vector3)p1;
            RefreshAimTrans ();
        }

        /// <summary>
        /// The Unity object check skips the turn while there is no hero; p1 is the float passed to
        /// SetRot.
        /// </summary>
        private void OnRefreshAimDeltaX(object p1, object p2)
        {
            if(_data.Hero)
            {
                _data.Hero.SetRot((float)p1);
            }
        }
    }
}
