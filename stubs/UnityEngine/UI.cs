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
        public int sortingOrder { get; set; }
    }

}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        float _fill = 1;
        public Sprite sprite { get; set; }
        public Type type { get; set; }
        public float fillAmount { get => _fill; set => _fill = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool interactable { get; set; } = true;
        Graphic _targetGraphic;
        public Graphic targetGraphic { get => _targetGraphic ?? (_targetGraphic = GetComponent<Graphic>()); set => _targetGraphic = value; }
        public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
        // interactable and every CanvasGroup above allows interaction
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
            }
            return true;
        }
        public virtual void OnPointerDown(PointerEventData eventData) {  }
        public virtual void OnPointerUp(PointerEventData eventData) {  }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }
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
        public class ToggleEvent : UnityEvent<bool> { }
        bool _isOn;
        ToggleGroup _group;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }
        public ToggleGroup group
        {
            get => _group;
            set { _group?.Unregister(this); _group = value; if (_group != null && isActiveAndEnabled) _group.Register(this); }
        }
        public bool isOn { get => _isOn; set => Set(value, true); }
        void Set(bool value, bool notify)
        {
            if (_isOn == value) return;
            if (!value && _group != null && !_group.allowSwitchOff && _group.Active().All(t => t == this || !t._isOn) && isActiveAndEnabled) return;
            _isOn = value;
            if (value && _group != null) _group.TurnOthersOff(this);
            if (graphic != null) graphic.enabled = value;
            if (notify) onValueChanged.Invoke(value);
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
        public bool allowSwitchOff { get; set; }
        internal void Register(Toggle t) { if (!_toggles.Contains(t)) _toggles.Add(t); }
        internal void Unregister(Toggle t) => _toggles.Remove(t);
        internal IEnumerable<Toggle> Active() => _toggles.Where(t => t && t.isActiveAndEnabled);
        internal void TurnOthersOff(Toggle on) { foreach (var t in _toggles.ToArray()) if (t != on) t.isOn = false; }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        float _value, _min, _max = 1;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get => _min; set { _min = value; Set(_value, true); } }
        public float maxValue { get => _max; set { _max = value; Set(_value, true); } }
        public bool wholeNumbers { get; set; }
        public float value { get => _value; set => Set(value, true); }
        void Set(float v, bool notify)
        {
            v = Mathf.Clamp(v, _min, _max);
            if (wholeNumbers) v = Mathf.Round(v);
            if (_value == v) return;
            _value = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        string _text = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public Text textComponent { get; set; }
        public int characterLimit { get; set; }
        public string text
        {
            get => _text;
            set
            {
                value = value ?? "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (_text == value) return;
                _text = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
    }
    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
    }
}
