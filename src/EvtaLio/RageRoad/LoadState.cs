/*
 * Once every preload finishes, requests a switch to MainMenuState through a ChangeState event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using EvtaLio.Framework;
namespace EvtaLio.RageRoad
{
    public class LoadState : BaseGameState
    {
        bool _isNeedUpdate = false;

        protected override void OnAllPreLoaded()
        {
            base.OnAllPreLoaded();

            EventSys.Instance.SendEvent(LogicEvent.ChangeState, typeof(MainMenuState), null);
        }
    }
}
