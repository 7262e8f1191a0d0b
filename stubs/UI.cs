// Stand-in for Unity's UI packages (UnityEngine.Events, UnityEngine.UI, UnityEngine.EventSystems and TextMeshPro), not Unity.
// Nothing is drawn: graphics keep their values, and events call their listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> calls = new List<Action>();
        public void AddListener(Action call) => calls.Add(call);
        public void Invoke() => calls.ToArray().ToList().ForEach(c => c());
    }
    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> calls = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => calls.Add(call);
        public void Invoke(T0 arg) => calls.ToArray().ToList().ForEach(c => c(arg));
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
    }
    public class RawImage : Graphic
    {
        public Texture texture;
    }
    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
    public class Slider : Behaviour
    {
        float current;
        /// <summary>
        /// Changing minValue or maxValue here leaves the current value as it was, unlike Unity's
        /// Slider, whose setters clamp the value again to the new range.
        /// </summary>
        public float minValue, maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        public float value
        {
            get => current;
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped == current) return;
                current = clamped;
                onValueChanged.Invoke(current);
            }
        }
    }
    public class CanvasScaler : Behaviour { }
    public class GraphicRaycaster : Behaviour { }
}

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }
        public InputButton button;
    }
}

namespace TMPro
{
    using UnityEngine.Events;

    public enum FontStyles { Normal = 0, Bold = 1 }
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
        public FontStyles fontStyle;
    }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
    public class TMP_InputField : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
    }
}
