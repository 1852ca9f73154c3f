// Stand-in for the Unity engine: UnityEngine.UI (graphics, selectables, layout) and the canvas types.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }

    public sealed class Canvas : Behaviour
    {
        // a nested canvas that overrides sorting is drawn by its own sorting order, above the lower ones
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
        // the stand-in has no layout: a view marks a raycast-target graphic whose rect covers the screen
        public bool coversScreen { get; set; }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float _fill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => _fill; set => _fill = Mathf.Clamp01(value); }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;
        // the target graphic: the object's own graphic, as the editor sets it
        public Image image => GetComponent<Graphic>() as Image;
        // interactable and every CanvasGroup above allows interaction
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
            }
            return true;
        }
        /// <summary>
        /// Empty here; in Unity a press on a selectable moves it to the pressed state and plays its
        /// color or sprite transition.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) {  }
        public virtual void OnPointerUp(PointerEventData eventData) {  }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        bool _isOn;
        ToggleGroup _group;
        public ToggleGroup group
        {
            get => _group;
            set { _group?.Unregister(this); _group = value; if (_group != null && isActiveAndEnabled) _group.Register(this); }
        }
        public bool isOn
        {
            get => _isOn;
            // Changing isOn raises no event here, unlike Unity's Toggle, which invokes
            // onValueChanged.
            set
            {
                if (_isOn == value) return;
                // a group does not let its last toggle on be switched off
                if (!value && _group != null && _group.Active().All(t => t == this || !t._isOn) && isActiveAndEnabled) return;
                _isOn = value;
                if (value && _group != null) _group.TurnOthersOff(this);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
        protected override void OnEnable() { _group?.Register(this); }
        protected override void OnDisable() { _group?.Unregister(this); }
    }

    public class ToggleGroup : UIBehaviour
    {
        readonly List<Toggle> _toggles = new List<Toggle>();
        internal void Register(Toggle t) { if (!_toggles.Contains(t)) _toggles.Add(t); }
        internal void Unregister(Toggle t) => _toggles.Remove(t);
        internal IEnumerable<Toggle> Active() => _toggles.Where(t => t && t.isActiveAndEnabled);
        internal void TurnOthersOff(Toggle on) { foreach (var t in _toggles.ToArray()) if (t != on) t.isOn = false; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float _value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        // within the default range, 0 to 1
        public float value
        {
            get => _value;
            set
            {
                value = Mathf.Clamp01(value);
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class InputField : Selectable
    {
        string _text = "";
        public string text { get => _text; set => _text = value ?? ""; }
    }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
}
