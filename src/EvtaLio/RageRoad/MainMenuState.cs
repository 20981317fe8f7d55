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

            EventSys.Instance.SendEvent(ViewEvent.ShowMainMenu, null, null);

            EventSys.Instance.AddHandler(InputEvent.ClickSetting, OnClickSetting);
            EventSys.Instance.AddHandler(InputEvent.ClickPlay, OnClickPlay);
        }

        private void OnClickPlay(object p1, object p2)
        {
            FightStateParamter arg = new FightStateParamter();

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

            EventSys.Instance.SendEvent(ViewEvent.HideMainMenu, null, null);
            EventSys.Instance.SendEvent(ViewEvent.HideHallView, null, null);
        }


     
    }
}
