// Stand-in for Unity's Input System package (UnityEngine.InputSystem), not Unity: one actions asset, a keyboard and a mouse,
// pressed by the host through Press and Release.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        object value;
        int pressedFrame = -1;
        public string name { get; internal set; }
        public event Action<CallbackContext> performed, canceled;

        public struct CallbackContext
        {
            internal object value;
            public T ReadValue<T>() where T : struct => value is T v ? v : default;
        }

        public void Enable() { }
        public bool WasPressedThisFrame() => pressedFrame == Time.frameCount;

        /// <summary>Stand-in only: the host presses the action (for the coming frame) with an optional value.</summary>
        public void Press(object pressValue = null)
        {
            value = pressValue;
            pressedFrame = Time.frameCount + 1;
            Raise(performed);
        }
        /// <summary>Stand-in only: the host lets the action go.</summary>
        public void Release()
        {
            value = null;
            Raise(canceled);
        }
        void Raise(Action<CallbackContext> handlers)
        {
            foreach (Delegate handler in handlers?.GetInvocationList() ?? Array.Empty<Delegate>())
                try { ((Action<CallbackContext>)handler)(new CallbackContext { value = value }); }
                catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class InputActionAsset
    {
        readonly Dictionary<string, InputAction> actions = new Dictionary<string, InputAction>();
        public InputAction FindAction(string actionNameOrId)
        {
            string name = actionNameOrId.Substring(actionNameOrId.LastIndexOf('/') + 1);
            return actions.TryGetValue(name, out InputAction action) ? action : actions[name] = new InputAction { name = name };
        }
    }

    public static class InputSystem
    {
        public static InputActionAsset actions { get; } = new InputActionAsset();
    }

    public class PlayerInput : Behaviour
    {
        public InputActionAsset actions => InputSystem.actions;
    }

    public class ButtonControl
    {
        int pressedFrame = -1;
        public bool wasPressedThisFrame => pressedFrame == Time.frameCount;
        /// <summary>Stand-in only: the host presses the button for the coming frame.</summary>
        public void Press() => pressedFrame = Time.frameCount + 1;
    }

    public class Vector2Control
    {
        public Vector2 value;
        public Vector2 ReadValue() => value;
    }

    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        public ButtonControl qKey = new ButtonControl();
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position = new Vector2Control { value = new Vector2(Screen.width / 2, Screen.height / 2) };
        public ButtonControl leftButton = new ButtonControl();
    }
}
