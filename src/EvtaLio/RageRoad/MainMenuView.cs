/*
 * Runs the main menu: the stage name, buttons that send input events, red-dot counts of new guns
 * and avatars, and a strip of the current chapter's stages. ShowMainMenu takes FightData plus a
 * record list in fixed order gun, avatar, stage, and OnCreated builds the whole UI from them. Each
 * refresh handler replaces one record and redraws only the parts it affects; the helpers return
 * early or are skipped while the frame is null.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using EvtaLio.Framework;
using EvtaLio.RageRoad.UI.MainMenu;
using UnityEngine;

namespace EvtaLio.RageRoad
{
    public class MainMenuView : BaseView
    {
        private MainMenuFrame _mainManuFrame;
        private FightData _data;
        private GunData _gunData;
        private AvatarData _avatarData;
        private StageData _stageData;
        /// <summary>
        /// Created only on the first OnCreated, so the rating canvas is loaded and attached only
        /// once.
        /// </summary>
        private GoWrapper _wrapper;

        public MainMenuView()
        {
            PackagePath = "UI";
            packageName = "MainMenu";
            frameName = "MainMenuFrame";
            SortOrder = 10;

            EventSys.Instance.AddHandler(ViewEvent.ShowMainMenu, ShowMainMenu);
            EventSys.Instance.AddHandler(ViewEvent.HideMainMenu, HideMainMenu);
            EventSys.Instance.AddHandler(LogicEvent.RefreshGunData, RefreshGunData);
            EventSys.Instance.AddHandler(LogicEvent.RefreshAvatarData, RefreshAvatarData);
            EventSys.Instance.AddHandler(LogicEvent.RefreshStageData, RefreshStageData);
        }

        private void ShowMainMenu(object p1, object p2)
        {
            _data = p1 as FightData;
            // p2 must be a List<IRecordData> with GunData at index 0, AvatarData at 1 and
            // StageData at 2.
            _gunData = (p2 as List<IRecordData>)[0] as GunData;
            _avatarData = (p2 as List<IRecordData>)[1] as AvatarData;
            _stageData = (p2 as List<IRecordData>)[2] as StageData;
            Prepare();
            ViewSys.Instance.ShowView(ViewType.MainMenu);
        }

        private void HideMainMenu(object p1, object p2)
        {
            ViewSys.Instance.HideView(ViewType.MainMenu);
        }

        public override void OnCreated(GObject obj)
        {
            base.OnCreated(obj);

            _mainManuFrame = obj as MainMenuFrame;

            _mainManuFrame.numLv.text = _data.StageInfo.Name;
            _mainManuFrame.btnPlay.onClick.Add(OnClickPlay);
            _mainManuFrame.btnGuns.onClick.Add(OnClickGuns);
            _mainManuFrame.btnLook.onClick.Add(OnClickAvatars);
            _mainManuFrame.btnHome.onClick.Add(OnClickHome);
            _mainManuFrame.btnSetting.onClick.Add(OnClickSetting);
            _mainManuFrame.btnMore.onClick.Add(OnClickMoreGame);

            SetRedPoint();

            _mainManuFrame.panelLv.listStage.SetVirtual();
            // The renderer is assigned before SetChapterInfo sets numItems, so items created for
            // that count have a renderer.
            _mainManuFrame.panelLv.listStage.itemRenderer = StageRenderer;
            SetStartStageTip();
            SetChapterInfo();

            string screenType = WJUtils.IsAndroidNotchSupport() ? "notch" : "normal";
            _mainManuFrame.screenState.SetSelectedPage(screenType);

            // The extra controls are hidden only while the current stage is the configured first
            // stage.
            bool firstStage = _data.StageInfo.Id == GameUtil.GetConstantInt(ConstantId.FirstStageId);
            _mainManuFrame.ctlExtend.SetSelectedPage(firstStage ? "hide" : "show");

            if(_wrapper == null)
            {
                GameObject go = PoolSys.Instance.CreateResource("FiveStarRate/FiveStarCanvas");
                go.transform.localScale = Vector3.one * 0.5f;
                _wrapper = new GoWrapper(go);
                _mainManuFrame.gLeftTop.SetNativeObject(_wrapper);
            }

            string moreTipState = "hide";

            // This method always selects "hide" here.
            _mainManuFrame.ctlMore.SetSelectedPage(moreTipState);
        }

        private void SetRedPoint()
        {
            List<int> guns = _gunData.NewGunIds;
            // The gun badge is shown only when NewGunIds is non-empty, and its number is that
            // list's count.
            _mainManuFrame.btnGuns.ctlTip.SetSelectedPage(guns.Count > 0 ? "show" : "hide");
            _mainManuFrame.btnGuns.textRedCount.text = guns.Count.ToString();

            Dictionary<string, List<int>> newAvatarIds =  _avatarData.NewAvatarIds;
            int newCount = 0;
            // The counts are summed across every key; lists of 2 and 1 ids give a badge of 3.
            foreach(var avatarIds in newAvatarIds)
            {
                newCount += avatarIds.Value.Count;
            }
            _mainManuFrame.btnLook.ctlTip.SetSelectedPage(newCount > 0 ? "show" : "hide");
            _mainManuFrame.btnLook.textRedCount.text = newCount.ToString();
        }

        private void RefreshGunData(object p1, object p2)
        {
            // A direct cast, so a payload of another type throws InvalidCastException; the frame
            // check only guards the redraw.
            _gunData = (GunData)p1;
            if (_mainManuFrame != null)
            {
                SetRedPoint();
            }
        }

        private void RefreshAvatarData(object p1, object p2)
        {
            _avatarData = (AvatarData)p1;
            if (_mainManuFrame != null)
            {
                SetRedPoint();
            }
        }

        private void RefreshStageData(object p1, object p2)
        {
            _stageData = (StageData)p1;
            // These two helpers check the frame themselves, so only the list refresh needs the
            // guard here.
            SetChapterInfo();
            SetStartStageTip();
            if (_mainManuFrame != null)
            {
                _mainManuFrame.panelLv.listStage.RefreshVirtualList();
            }
        }
        
        private void SetStartStageTip()
        {
            if (_mainManuFrame == null)
            {
                return;
            }
            _mainManuFrame.ctlState.SetSelectedPage("normal");
            // "last" replaces the default "normal" page only when the last stage was won.
            if(_stageData.IsLastStageWin)
            {
                _mainManuFrame.ctlState.SetSelectedPage("last");
            }
        }

        private void SetChapterInfo()
        {
            if(_mainManuFrame == null)
            {
                return;
            }
            int id = _stageData.NowChapterId;
            _mainManuFrame.panelLv.chapterNow.url = "Tex/Stage/" +  ChapterTableData.Dic[id].Icon;
            
            int nextChapter = ChapterTableData.Dic[id].NextChapter;
            string iconName= "icon_final";
            // A NextChapter value of 0 or less marks the final chapter and keeps "icon_final".
            if(nextChapter>0)
            {
                iconName = ChapterTableData.Dic[nextChapter].Icon;
            }
            _mainManuFrame.panelLv.chapterNext.url = "Tex/Stage/" + iconName;
            int start = ChapterTableData.Dic[id].StagesFrom;
            int end = ChapterTableData.Dic[id].StagesTo;
            // The stage range is inclusive: StagesFrom 11 and StagesTo 20 give 10 items.
            _mainManuFrame.panelLv.listStage.numItems = end - start + 1;
        }

        private void StageRenderer(int index, GObject obj) //0开始
        {
            comLevel level = obj as comLevel;
            
            int chapterId = _stageData.NowChapterId;
            // Index 0 maps to the chapter's first stage, so with StagesFrom 11, index 3 is stage
            // 14.
            int nowStageId = ChapterTableData.Dic[chapterId].StagesFrom + index;
            bool isBoss = StageTableData.Dic[nowStageId].IsBoss;
            level.ctlType.selectedPage = isBoss ? "boss" : "normal";

            string state = "now";
            int stageId = _stageData.NowStageId;
            // With NowStageId 14 and StagesFrom 11, stages 11 to 13 are "passed", 14 is "now" and
            // later ones are "normal".
            if (stageId > nowStageId)
            {
                state = "passed";
            }
            else if (stageId < nowStageId)
            {
                state = "normal";
            }
            level.ctlState.selectedPage = state;

        }

        private void OnClickGuns()
        {
            EventSys.Instance.SendEvent(InputEvent.ClickGuns);
        }
        private void OnClickHome()
        {
            EventSys.Instance.SendEvent(InputEvent.ClickHome);
        }
        private void OnClickAvatars()
        {
            EventSys.Instance.SendEvent(InputEvent.ClickAvatars);
        }
        private void OnClickArchievements()
        {
            EventSys.Instance.SendEvent(InputEvent.ClickArchievement);
        }
        private void OnClickSetting()
        {
            EventSys.Instance.SendEvent(InputEvent.ClickSetting);
        }
        private void OnClickPlay(EventContext context)
        {
            EventSys.Instance.SendEvent(InputEvent.ClickPlay);
        }

        private void OnClickMoreGame()
        {
            WJUtils.CallAction_Void(7000, "");
        }
    }
}
