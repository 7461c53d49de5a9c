// Stand-in for the Unity engine's UI: UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI.
using System;
using System.Collections.Generic;
using StubEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
        public void RemoveAllListeners() { calls.Clear(); }
        // Instantiate gives the copy its own event with the same listeners.
        internal UnityEventBase Copy()
        {
            UnityEventBase e = (UnityEventBase)MemberwiseClone();
            e.calls = new List<Delegate>(calls);
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (Delegate d in calls.ToArray()) ((UnityAction)d)(); }
    }

    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in calls.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        Color c = Color.white;
        public virtual Color color { get { return c; } set { c = value; } }
    }

    public class Text : Graphic
    {
        string t = "";
        public virtual string text { get { return t; } set { t = value ?? ""; } }
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;
        ToggleGroup toggleGroup;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set { toggleGroup = value; if (value != null && m_IsOn && IsActive()) value.NotifyToggleOn(this); }
        }
        // As Unity's: only a change fires onValueChanged; turning on (or off as the group's
        // last one when it may not switch off) makes the group turn the others off first.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (toggleGroup != null && IsActive() && (m_IsOn || !toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff))
                {
                    m_IsOn = true;
                    toggleGroup.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        // The active toggles of the scene that name this group.
        List<Toggle> Members()
        {
            List<Toggle> l = new List<Toggle>();
            foreach (GameObject g in Engine.Walk(true))
                foreach (Component c in g.comps)
                {
                    Toggle t = c as Toggle;
                    if (t != null && t.group == this && t.IsActive()) l.Add(t);
                }
            return l;
        }
        /// <summary>
        /// Unity's ToggleGroup throws an ArgumentException when the toggle is not one of its
        /// registered members. This stub makes no such check, and through Members it rebuilds the
        /// member list from the scene's active toggles on every call instead of keeping a
        /// registered list.
        /// </summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Members()) if (t != toggle) t.isOn = false;
        }
        public bool AnyTogglesOn()
        {
            foreach (Toggle t in Members()) if (t.isOn) return true;
            return false;
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        public bool vertical = true;
    }

    /// <summary>
    /// Unity's GridLayoutGroup arranges its child RectTransforms into cells of cellSize separated
    /// by spacing; here the two fields are only stored and nothing is laid out.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize = new Vector2(100, 100), spacing;
    }
}
