// A stand-in for Unity's UI and events, which are not here: not Unity's code, only the members that
// the game's scripts and the example call. Values set from code notify no one; the host (example/)
// invokes a widget's event for the player's own tap, slide or typing, as Unity's input would.
using System.Linq;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private UnityAction _calls = delegate { };

        public void AddListener(UnityAction call) => _calls += call;

        public void Invoke() => _calls();
    }

    public class UnityEvent<T0>
    {
        private UnityAction<T0> _calls = delegate { };

        public void AddListener(UnityAction<T0> call) => _calls += call;

        public void Invoke(T0 arg0) => _calls(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color32 color = new Color32(50, 50, 50, 255);
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color32 color = new Color32(255, 255, 255, 255);
    }

    public class Selectable : Component
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public readonly UnityEvent onClick = new UnityEvent();
        public Image image => GetComponent<Image>();
    }

    public class ToggleGroup : Component
    {
    }

    public class Toggle : Selectable
    {
        private bool _isOn;
        public ToggleGroup group;
        public readonly UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>Turning one toggle of a group on turns the others off.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                _isOn = value;
                if (!value || group == null) return;
                foreach (Toggle other in SceneManager.Objects.Select(o => o.GetComponent<Toggle>()))
                {
                    if (other != null && other != this && other.group == group) other._isOn = false;
                }
            }
        }
    }

    public class Slider : Selectable
    {
        private float _value;
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get { return _value; }
            set { _value = Mathf.Clamp(wholeNumbers ? (float)System.Math.Round(value) : value, minValue, maxValue); }
        }
    }

    public class InputField : Selectable
    {
        public string text = "";
        public readonly UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
