// Stand-in for Unity's UI (UnityEngine.UI, EventSystems, Canvas): widgets keep values, raise events, draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    /// <summary>A press as the host reports it.</summary>
    public class PointerEventData : BaseEventData
    {
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>No layout is computed; a sized graphic takes the size of its picture.</summary>
        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        public override void SetNativeSize()
        {
            if (m_Sprite != null && rectTransform != null)
                rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public override void SetNativeSize()
        {
            if (m_Texture != null && rectTransform != null)
                rectTransform.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
        }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color selectedColor;
        public Color disabledColor;
        public float colorMultiplier;
        public float fadeDuration;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white,
                    highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f),
                    selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f),
                    colorMultiplier = 1f,
                    fadeDuration = 0.1f
                };
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        [SerializeField] ColorBlock m_Colors = ColorBlock.defaultColorBlock;

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public ColorBlock colors
        {
            get { return m_Colors; }
            set { m_Colors = value; }
        }

        public virtual bool IsInteractable()
        {
            return m_Interactable;
        }

        // A press only counts on a widget that is shown, enabled and interactable.
        internal bool Pressable
        {
            get { return IsActive() && IsInteractable(); }
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>A tap on the button: raises onClick when it can be pressed.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The eventData is ignored here; Unity's Button also returns unless the press came
            // from the left button.
            if (Pressable)
                m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group = value;
                if (m_Group != null && m_IsOn && IsActive())
                    m_Group.NotifyToggleOn(this);
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set { Set(value); }
        }

        /// <summary>A tap on the toggle flips it when it can be pressed.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // As with Button, no left-button check is made here, unlike Unity.
            if (Pressable)
                isOn = !isOn;
        }

        void Set(bool value)
        {
            if (m_IsOn == value)
                return;
            m_IsOn = value;
            // Unity also needs the group to be active and enabled before using it; this stub
            // checks only the toggle.
            if (m_Group != null && IsActive())
            {
                // A group that may not be left empty keeps its last toggle on.
                if (!m_IsOn && !m_Group.allowSwitchOff && !m_Group.AnyTogglesOn())
                {
                    // A refused switch-off returns here without raising onValueChanged; Unity's
                    // Toggle still raises it with true.
                    m_IsOn = true;
                    return;
                }
                if (m_IsOn)
                    m_Group.NotifyToggleOn(this);
            }
            onValueChanged.Invoke(m_IsOn);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;

        public bool allowSwitchOff
        {
            get { return m_AllowSwitchOff; }
            set { m_AllowSwitchOff = value; }
        }

        // The toggles of the group are the shown and enabled ones that name it, as the engine
        // counts only registered (enabled) toggles.
        IEnumerable<Toggle> Members()
        {
            return FindObjectsOfType<Toggle>().Where(t => t.group == this);
        }

        /// <summary>Switches the group's other toggles off when one goes on.</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in Members().ToArray())
                if (other != toggle)
                    other.isOn = false;
        }

        public bool AnyTogglesOn()
        {
            return Members().Any(t => t.isOn);
        }

        public void SetAllTogglesOff()
        {
            bool old = m_AllowSwitchOff;
            m_AllowSwitchOff = true;
            foreach (Toggle t in Members().ToArray())
                t.isOn = false;
            m_AllowSwitchOff = old;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue
        {
            get { return m_MinValue; }
            set { m_MinValue = value; Set(m_Value); }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set { m_MaxValue = value; Set(m_Value); }
        }

        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { m_WholeNumbers = value; Set(m_Value); }
        }

        public virtual float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers)
                v = Mathf.Round(v);
            if (m_Value == v)
                return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour
    {
    }

    public class AspectRatioFitter : UIBehaviour
    {
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100f, 100f);
    }
}
