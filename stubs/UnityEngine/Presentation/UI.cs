// Stand-in for the Unity engine: uGUI components (state and click behaviour only, nothing is drawn).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        float _alpha = 1;
        public float alpha { get => _alpha; set => _alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        Sprite _overrideSprite;
        float _fillAmount = 1;

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get => _overrideSprite != null ? _overrideSprite : sprite; set => _overrideSprite = value; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        // False also when a CanvasGroup above turns interaction off.
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            // Walks up to the root; Unity stops at a CanvasGroup with ignoreParentGroups, which
            // this stub does not have.
            for (Transform t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return true;
        }

        protected bool CanBeClicked(PointerEventData eventData)
        {
            return (eventData == null || eventData.button == PointerEventData.InputButton.Left)
                && enabled && gameObject.activeInHierarchy && IsInteractable();
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeClicked(eventData)) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        bool _isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value) { _isOn = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeClicked(eventData)) isOn = !isOn;
        }
    }

    /// <summary>
    /// There are no pointer or drag handlers, so clicks and drags leave the value alone, unlike
    /// Unity's Slider; only code changes it.
    /// </summary>
    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float _value, _minValue, _maxValue = 1;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get => _minValue; set { _minValue = value; this.value = _value; } }
        public float maxValue { get => _maxValue; set { _maxValue = value; this.value = _value; } }

        public float value
        {
            get => _value;
            set
            {
                float v = Mathf.Clamp(value, _minValue, _maxValue);
                if (v == _value) return;
                _value = v;
                onValueChanged.Invoke(v);
            }
        }

        public void SetValueWithoutNotify(float value) { _value = Mathf.Clamp(value, _minValue, _maxValue); }
    }
}
