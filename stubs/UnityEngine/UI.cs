// Stand-in for Unity's UI and events: UnityEvent, Button, Text, Image, EventSystem and EventTrigger.
// The console player clicks buttons and holds the EventTriggers; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }
        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                try { call(); }
                catch (Exception e) { Console.WriteLine("exception: " + e); }
            }
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray())
            {
                try { call(arg0); }
                catch (Exception e) { Console.WriteLine("exception: " + e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }
        public bool interactable = true;
        [NonSerialized] public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.EventSystems
{
    using UnityEngine.Events;

    public class BaseEventData { }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        void OnEnable() { current = this; }
        public bool IsPointerOverGameObject() { return Engine.pointerOverUI; }
    }

    /// <summary>
    /// This stub has only three trigger types. Unity's EventTriggerType also has PointerDown,
    /// PointerClick, Drag and others.
    /// </summary>
    public enum EventTriggerType { PointerEnter, PointerExit, PointerUp }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData> { }
        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }
        [NonSerialized] public List<Entry> triggers = new List<Entry>();

        public void Fire(EventTriggerType type)
        {
            foreach (var e in triggers) if (e.eventID == type) e.callback.Invoke(new BaseEventData());
        }
    }
}
