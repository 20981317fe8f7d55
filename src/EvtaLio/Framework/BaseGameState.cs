/*
 * Base of the game states. While entered, a state hears the end of a scene load (OnSceneLoaded,
 * param0: scene name) and the end of the whole loading phase (OnAllPreLoaded).
 */
namespace EvtaLio.Framework
{
    public class BaseGameState
    {
        public virtual void Enter(GameStateParameter parameter)
        {
            EventSys.Instance.AddHandler(LogicEvent.SceneLoadEnd, OnSceneLoaded);
            EventSys.Instance.AddHandler(LogicEvent.AllLoadEnd, OnAllLoadEnd);
        }

        public virtual void Leave()
        {
            EventSys.Instance.RemoveHandler(LogicEvent.SceneLoadEnd, OnSceneLoaded);
            EventSys.Instance.RemoveHandler(LogicEvent.AllLoadEnd, OnAllLoadEnd);
        }

        public virtual void Reset()
        {
        }

        public virtual void GameUpdate()
        {
        }

        protected virtual void OnSceneLoaded(object p1, object p2)
        {
        }

        protected virtual void OnAllPreLoaded()
        {
        }

        private void OnAllLoadEnd(object p1, object p2)
        {
            OnAllPreLoaded();
        }
    }
}
