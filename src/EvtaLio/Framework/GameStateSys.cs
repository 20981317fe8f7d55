/*
 * Holds one instance of each game state and switches between them on LogicEvent.ChangeState
 * (param0: the state's Type, param1: its GameStateParameter); the current state updates each frame.
 */
using System;
using System.Collections.Generic;

namespace EvtaLio.Framework
{
    public class GameStateSys : BaseSystem
    {
        public static GameStateSys Instance;

        private Dictionary<Type, BaseGameState> _states;
        private BaseGameState _curState;

        public override void Init()
        {
            Instance = this;
            _states = new Dictionary<Type, BaseGameState>();
            EventSys.Instance.AddHandler(LogicEvent.ChangeState, OnChangeState);
        }

        public void InitState<T>() where T : BaseGameState, new()
        {
            _states[typeof(T)] = new T();
        }

        private void OnChangeState(object p1, object p2)
        {
            if (_curState != null)
            {
                _curState.Leave();
            }

            _curState = _states[(Type)p1];
            _curState.Enter(p2 as GameStateParameter);
        }

        public override void SysUpdate()
        {
            if (_curState != null)
            {
                _curState.GameUpdate();
            }
        }
    }
}
