// Stand-in for Unity's Input System (UnityEngine.InputSystem, .Controls): devices and their controls. Not Unity's code.
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        public InputControl(string name, string displayName = null)
        {
            this.name = name;
            // Without a given display name, this stub capitalizes the first letter of the name
            // ("space" gives "Space"); Unity takes display names from the control layouts.
            this.displayName = displayName ?? (name.Length > 0 ? char.ToUpperInvariant(name[0]) + name.Substring(1) : name);
        }

        public string name { get; }
        public string displayName { get; }
        public InputDevice device { get; internal set; }
        public string path => device == this ? "/" + name : device.path + "/" + name;

        public virtual bool IsPressed() => false;
        public override string ToString() => path;
    }

    public class InputDevice : InputControl
    {
        private readonly List<InputControl> m_Controls = new List<InputControl>();

        protected InputDevice(string name) : base(name) { device = this; }

        public IReadOnlyList<InputControl> allControls => m_Controls;

        protected T Add<T>(T control) where T : InputControl
        {
            control.device = this;
            m_Controls.Add(control);
            return control;
        }

        // The control at a path below the device (e.g. "escape"); a button is added the first time it is named.
        public InputControl this[string controlPath] => GetControl(controlPath);

        /// <summary>
        /// Unity's device indexer throws KeyNotFoundException for an unknown control; here any
        /// unknown name becomes a new button on the device, so every path resolves.
        /// </summary>
        internal InputControl GetControl(string controlPath) =>
            m_Controls.Find(c => string.Equals(c.name, controlPath, System.StringComparison.OrdinalIgnoreCase))
            ?? Add(new ButtonControl(controlPath, controlPath == "escape" ? "Esc" : null));
    }

    public class Pointer : InputDevice
    {
        protected Pointer(string name) : base(name) { position = Add(new Vector2Control("position")); }

        public static Pointer current => Mouse.current;
        public Vector2Control position { get; }
    }

    public class Mouse : Pointer
    {
        private Mouse() : base("Mouse")
        {
            leftButton = Add(new ButtonControl("leftButton", "Left Button"));
            rightButton = Add(new ButtonControl("rightButton", "Right Button"));
        }

        /// <summary>
        /// This is always the one instance here; Unity's Mouse.current is null when no mouse is
        /// connected.
        /// </summary>
        public static Mouse current { get; } = new Mouse();
        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }

        // Stand-in only: moves the pointer (actions bound to its position perform).
        public void SetPosition(Vector2 position)
        {
            this.position.value = position;
            InputSystem.OnControlChanged(this.position, true, InputSystem.s_EnabledActions.ToArray());
        }
    }

    public class Keyboard : InputDevice
    {
        private Keyboard() : base("Keyboard") { anyKey = Add(new AnyKeyControl("anyKey", "Any Key")); }

        public static Keyboard current { get; } = new Keyboard();
        public AnyKeyControl anyKey { get; }
    }

    // No gamepad and no touchscreen are connected here, so their `current` is null.
    public class Gamepad : InputDevice
    {
        private Gamepad() : base("Gamepad") { }

        public static Gamepad current => null;
    }

    public class Touchscreen : Pointer
    {
        private Touchscreen() : base("Touchscreen") { }

        public static new Touchscreen current => null;
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl
    {
        private int m_PressedFrame = -1, m_ReleasedFrame = -1;

        public ButtonControl(string name, string displayName = null) : base(name, displayName) { }

        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame => InputSystem.IsThisFrame(m_PressedFrame);
        public bool wasReleasedThisFrame => InputSystem.IsThisFrame(m_ReleasedFrame);

        public override bool IsPressed() => isPressed;

        internal void SetState(bool pressed)
        {
            if (isPressed == pressed) return;
            isPressed = pressed;
            if (pressed) m_PressedFrame = InputSystem.eventFrame;
            else m_ReleasedFrame = InputSystem.eventFrame;
            if (pressed) InputSystem.s_Rebinding?.OnControl(this);
        }

        // Stand-in only: presses or releases the button (actions bound to it start/perform or cancel).
        public void SetPressed(bool pressed)
        {
            if (isPressed == pressed) return;
            var actions = InputSystem.s_EnabledActions.ToArray();
            SetState(pressed);
            InputSystem.OnControlChanged(this, pressed, actions);
        }
    }

    public class AnyKeyControl : ButtonControl
    {
        public AnyKeyControl(string name, string displayName = null) : base(name, displayName) { }

        public override bool IsPressed()
        {
            foreach (var control in device.allControls)
                if (control != this && control.IsPressed()) return true;
            return false;
        }
    }

    public class Vector2Control : InputControl
    {
        public Vector2Control(string name) : base(name) { }

        internal Vector2 value;
        public Vector2 ReadValue() => value;
    }
}
