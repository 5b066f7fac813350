// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Canvas): components that hold their values.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        /// <summary>Layout is not computed here, so there is nothing to bring up to date.</summary>
        public static void ForceUpdateCanvases() { }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;
        public GameObject firstSelectedGameObject;

        /// <summary>The most recently enabled event system (each scene has one).</summary>
        public static EventSystem current
        {
            // Gives the last system in the list, so a later OnEnable or assignment takes over;
            // Unity returns the first one and its OnEnable adds to the end, so there the earliest
            // enabled system stays current.
            get => systems.Count > 0 ? systems[systems.Count - 1] : null;
            set { if (value == null) return; systems.Remove(value); systems.Add(value); }
        }
        public bool alreadySelecting { get; private set; }
        /// <summary>
        /// Only stores the object: unlike Unity, no deselect or select event reaches the old or new
        /// selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (alreadySelecting) return;
            alreadySelecting = true;
            this.selected = selected;
            alreadySelecting = false;
        }
        void OnEnable() { systems.Remove(this); systems.Add(this); if (selected == null) selected = firstSelectedGameObject; }
        void OnDisable() => systems.Remove(this);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] protected Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }
    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
    }

    public class Selectable : UIBehaviour
    {
    }

    public class Button : Selectable
    {
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;
        public bool isOn { get => m_IsOn; set => Set(value, true); }
        public void SetIsOnWithoutNotify(bool value) => Set(value, false);
        void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (notify) onValueChanged.Invoke(value);
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value, true); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value, true); } }
        public float value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(float input) => Set(input, false);
        /// <summary>Clamps to [minValue, maxValue]; the event fires only on a change.</summary>
        void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
            if (m_Value == v) return;
            m_Value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }
}
