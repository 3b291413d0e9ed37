// Stand-in for Unity's UI, events and event system (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems):
// only the members that the scripts and the example host use.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Slider : Component
    {
        public float value;
        public bool interactable = true;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public class ButtonClickedEvent : UnityEvent { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (var l in listeners.ToArray()) l(); }

        internal UnityEvent Copy()
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new(listeners);
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Decides whether a tap on an object reaches its Button, as Unity's raycast would: the object is active, the Button
    /// interactable, every CanvasGroup from it up interactable and blocking taps, and no later active sibling of it or of
    /// one of its parents is a panel (a CanvasGroup that blocks taps, with no Button of its own) lying over it.
    /// </summary>
    public static class EventSystem
    {
        public static bool Tap(GameObject target)
        {
            var button = target.GetComponent<Button>();
            if (!button || !button.interactable || !target.activeInHierarchy) return false;
            for (var t = target.transform; t.parent != null; t = t.parent)
            {
                if (t.GetComponent<CanvasGroup>() is CanvasGroup g && !(g.interactable && g.blocksRaycasts)) return false;
                var siblings = t.parent.children;
                foreach (var s in siblings.GetRange(siblings.IndexOf(t) + 1, siblings.Count - siblings.IndexOf(t) - 1))
                    if (s.gameObject.activeSelf && s.GetComponent<CanvasGroup>() is { blocksRaycasts: true } && !s.GetComponent<Button>()) return false;
            }
            button.onClick.Invoke();
            return true;
        }
    }
}
