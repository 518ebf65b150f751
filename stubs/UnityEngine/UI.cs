/*
 * Stand-in for the game engine (not the engine): UI widgets, submit events and scene loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;

        /// <summary>One line of fontSize a line of text.</summary>
        public float preferredHeight { get { return text.Split('\n').Length * fontSize; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : Behaviour, ISubmitHandler
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnSubmit(BaseEventData eventData)
        {
            if (interactable && enabled && gameObject.activeInHierarchy)
                onClick.Invoke();
        }

        public class ButtonClickedEvent
        {
            private List<Action> listeners = new List<Action>();
            public void AddListener(Action call) { listeners.Add(call); }
            public void Invoke() { foreach (Action a in listeners.ToArray()) a(); }
        }
    }

    public class InputField : Behaviour
    {
        private string value = string.Empty;
        public int caretPosition;
        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public string text
        {
            get { return value; }
            set
            {
                if (this.value == value)
                    return;
                this.value = value;
                onValueChanged.Invoke(value);
            }
        }

        public class OnChangeEvent
        {
            private List<Action<string>> listeners = new List<Action<string>>();
            public void AddListener(Action<string> call) { listeners.Add(call); }
            public void Invoke(string text) { foreach (Action<string> a in listeners.ToArray()) a(text); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IEventSystemHandler { }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T>(T handler, BaseEventData eventData);

        public static EventFunction<ISubmitHandler> submitHandler = (h, d) => h.OnSubmit(d);

        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            // Every component that implements T gets the event, even a disabled Behaviour. Unity's
            // ExecuteEvents skips components that are not active and enabled.
            foreach (Component c in target.components.ToArray())
                if (c is T handler)
                {
                    functor(handler, eventData);
                    handled = true;
                }
            return handled;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene changes at the end of the frame.</summary>
        public static void LoadScene(string sceneName) { Host.pendingScene = sceneName; }
    }
}
