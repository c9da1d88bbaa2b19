// A stand-in for the Unity engine: the UI components that the game sets up and the host clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only AddListener and Invoke exist here; Unity's UnityEvent also offers RemoveListener and
    /// RemoveAllListeners.
    /// </summary>
    public class UnityEvent
    {
        private readonly List<Action> itsListeners = new List<Action>();

        public void AddListener(Action call) => itsListeners.Add(call);

        public void Invoke()
        {
            foreach (Action theListener in itsListeners.ToArray()) theListener();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> itsListeners = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => itsListeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (Action<T0> theListener in itsListeners.ToArray()) theListener(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    /// <summary>With SpriteSwap, a control that is not interactable shows its disabled sprite.</summary>
    public class Selectable : Behaviour
    {
        public enum Transition { None, ColorTint, SpriteSwap }

        public bool interactable { get; set; } = true;
        public Transition transition { get; set; } = Transition.ColorTint;
        public SpriteState spriteState { get; set; }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    /// <summary>
    /// Empty here: no isOn or onValueChanged, unlike Unity's Toggle.
    /// </summary>
    public class Toggle : Selectable
    {
    }

    public class Slider : Selectable
    {
        private float itsValue;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }
        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

        /// <summary>Clamped to the range, rounded for whole numbers; a change calls onValueChanged.</summary>
        public float value
        {
            get => itsValue;
            set
            {
                float theOld = itsValue;
                SetValueWithoutNotify(value);
                if (itsValue != theOld) onValueChanged.Invoke(itsValue);
            }
        }

        public void SetValueWithoutNotify(float input)
        {
            float theValue = Mathf.Clamp(input, minValue, maxValue);
            itsValue = wholeNumbers ? Mathf.RoundToInt(theValue) : theValue;
        }
    }
}
