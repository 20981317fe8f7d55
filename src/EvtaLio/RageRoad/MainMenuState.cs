/*
 * Game state for the main menu. Entering builds FightData for the saved chapter and stage and
 * sends it, with the gun, avatar and stage records, to show the menu. It then subscribes to play
 * and settings clicks. Leaving removes those same handlers and hides the menu and hall views.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class MainMenuParamter : GameStateParameter
    {
        public ViewType viewType;
    }
    public class MainMenuState : BaseGameState
    {
       

        public override void Enter(GameStateParameter parameter)
        {
            base.Enter(parameter);

            StageData stageData = RecordMgr.Instance.StageData;
            FightData data = new FightData();
            data.ChapterInfo = ChapterTableData.Dic[stageData.NowChapterId];
            data.SetStageInfo(StageTableData.Dic[stageData.NowStageId]);
            // Listeners receive the records in this order: gun, avatar, stage.
            List<IRecordData> records = new List<IRecordData>();
            records.Add(RecordMgr.Instance.GunData);
            records.Add(RecordMgr.Instance.AvatarData);
            records.Add(stageData);
            EventSys.Instance.SendEvent(ViewEvent.ShowMainMenu, data, records);

            EventSys.Instance.AddHandler(InputEvent.ClickSetting, OnClickSetting);
            EventSys.Instance.AddHandler(InputEvent.ClickPlay, OnClickPlay);
        }

        private void OnClickPlay(object p1, object p2)
        {
            FightStateParamter arg = new FightStateParamter();

            // Play starts from the first chapter row and that chapter's StagesFrom stage, not from
            // the saved progress the menu shows.
            arg.ChapterInfo = ChapterTableData.Arr[0];
            arg.StageInfo = StageTableData.Dic[arg.ChapterInfo.StagesFrom];
            EventSys.Instance.SendEvent(LogicEvent.ChangeState, typeof(FightState), arg);
        }

        private void OnClickSetting(object p1, object p2)
        {
        }

        public override void Leave()
        {
            base.Leave();

            // These must match the handlers added in Enter, so repeated entries don't stack
            // subscriptions.
            EventSys.Instance.RemoveHandler(InputEvent.ClickSetting, OnClickSetting);
            EventSys.Instance.RemoveHandler(InputEvent.ClickPlay, OnClickPlay);
            EventSys.Instance.SendEvent(ViewEvent.HideMainMenu, null, null);
            EventSys.Instance.SendEvent(ViewEvent.HideHallView, null, null);
        }


     
    }
}
