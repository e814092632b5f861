// Stand-in for the Unity engine's UI, events, pointer events and scene manager: not Unity, only the members
// Leaf's code calls. Drawing is the host's `show`; taps are the host's `click`.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return (RectTransform)transform; }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
        }
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public Image image;

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class RectOffset
    {
        public int top;
    }

    public class LayoutGroup : Behaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize;
        public Vector2 spacing;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            listeners.ToList().ForEach(call => call());
        }

        // A copy for an instantiated object: listeners on objects (as the editor wires them) follow the copy;
        // listeners added in code stay behind, as in Unity.
        internal UnityEvent CloneFor(Func<object, object> map)
        {
            UnityEvent copy = (UnityEvent)Activator.CreateInstance(GetType());
            foreach (UnityAction call in listeners.Where(c => c.Target is Object))
            {
                copy.listeners.Add((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), map(call.Target), call.Method));
            }
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
    }

    public class PointerEventData
    {
        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.activeScene };
        }
    }
}
