// Stand-in for FairyGUI's events: EventListener, EventContext, InputEvent, the callback delegates and SwipeGesture.
using UnityEngine;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class InputEvent
    {
        public Vector2 position;
    }

    public class EventContext
    {
        public object sender;
        public object data;
        public InputEvent inputEvent = new InputEvent();
    }

    public class EventListener
    {
        private readonly object _owner;
        private EventCallback0 _callback0;
        private EventCallback1 _callback1;

        internal EventListener(object owner)
        {
            _owner = owner;
        }

        public void Add(EventCallback0 callback)
        {
            _callback0 -= callback;
            _callback0 += callback;
        }

        public void Add(EventCallback1 callback)
        {
            _callback1 -= callback;
            _callback1 += callback;
        }

        public void Call(object data = null)
        {
            // Each call gets a fresh context whose inputEvent position stays (0,0), unlike
            // FairyGUI, which hands over the stage's current input event with the touch position.
            _callback1?.Invoke(new EventContext { sender = _owner, data = data });
            _callback0?.Invoke();
        }
    }

    public class SwipeGesture
    {
        public static int ACTION_DISTANCE = 200;
        public Vector2 position;
    }
}
