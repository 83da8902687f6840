// Stand-in for Unity's Input System (UnityEngine.InputSystem, .UI): the InputSystem statics, PlayerInput and the UI input module. Not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        internal static readonly List<InputAction> s_EnabledActions = new List<InputAction>();
        internal static InputActionRebindingExtensions.RebindingOperation s_Rebinding;
        private static readonly Dictionary<string, string> s_BaseLayouts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["Mouse"] = "Pointer", ["Touchscreen"] = "Pointer", ["DualShockGamepad"] = "Gamepad",
            ["DualShock4GamepadHID"] = "DualShockGamepad", ["XInputController"] = "Gamepad"
        };

        public static event Action<object, InputActionChange> onActionChange;

        // Input arrives between frames, as at the start of Unity's frame: it counts for the frame about to run.
        internal static int eventFrame => Engine.inFrame ? Time.frameCount : Time.frameCount + 1;
        internal static bool IsThisFrame(int frame) => frame == eventFrame;

        public static bool IsFirstLayoutBasedOnSecond(string firstLayoutName, string secondLayoutName)
        {
            for (string layout = firstLayoutName; layout != null; layout = s_BaseLayouts.TryGetValue(layout, out var baseLayout) ? baseLayout : null)
                if (string.Equals(layout, secondLayoutName, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        // Stand-in only: a press and release of every enabled action of that name (started, performed, canceled),
        // through the control of its first keyboard/mouse binding.
        public static void Trigger(string actionName)
        {
            foreach (var action in s_EnabledActions.ToArray())
            {
                if (!action.enabled || !string.Equals(action.name, actionName, StringComparison.OrdinalIgnoreCase)) continue;
                var control = action.TriggerControl();
                (control as ButtonControl)?.SetState(true);
                action.Fire(InputActionPhase.Started, control);
                action.Fire(InputActionPhase.Performed, control);
                (control as ButtonControl)?.SetState(false);
                action.Fire(InputActionPhase.Canceled, control);
            }
        }

        // A control moved or was pressed (actuated) or released: the actions enabled when it happened and bound to it follow.
        internal static void OnControlChanged(InputControl control, bool actuated, InputAction[] actions)
        {
            foreach (var action in actions)
            {
                if (!action.enabled || !action.IsBoundTo(control)) continue;
                if (!actuated) action.Fire(InputActionPhase.Canceled, control);
                else
                {
                    if (action.phase == InputActionPhase.Waiting) action.Fire(InputActionPhase.Started, control);
                    action.Fire(InputActionPhase.Performed, control);
                }
            }
        }

        internal static void NotifyActionChange(InputAction action, InputActionChange change)
        {
            if (onActionChange == null) return;
            foreach (Action<object, InputActionChange> listener in onActionChange.GetInvocationList())
            {
                try { listener(action, change); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // "<Keyboard>/escape", "<Mouse>/leftButton", "<Pointer>/position": the control on the keyboard or mouse (null for other devices).
        internal static InputControl FindControl(string path)
        {
            int end = path != null && path.StartsWith("<") ? path.IndexOf(">/", StringComparison.Ordinal) : -1;
            if (end < 0) return null;
            string layout = path.Substring(1, end - 1);
            InputDevice device = IsFirstLayoutBasedOnSecond("Mouse", layout) ? Mouse.current
                : IsFirstLayoutBasedOnSecond("Keyboard", layout) ? Keyboard.current : null;
            return device?.GetControl(path.Substring(end + 2));
        }
    }

    public class PlayerInput : MonoBehaviour
    {
        [SerializeField] private InputActionAsset m_Actions;
        [SerializeField] private string m_DefaultControlScheme;

        public InputActionAsset actions { get => m_Actions; set => m_Actions = value; }
        // No gamepad is connected here, so the scheme never switches from the default one.
        public string currentControlScheme => m_DefaultControlScheme;

        private void OnEnable()
        {
            if (m_Actions != null) m_Actions.Enable();
        }

        private void OnDisable()
        {
            if (m_Actions != null) m_Actions.Disable();
        }
    }
}

namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : BaseInputModule
    {
    }
}
