// Stand-in for Unity's Input System (UnityEngine.InputSystem): actions, bindings, action assets and references. Not Unity's code.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public enum InputActionChange { ActionEnabled, ActionDisabled, ActionStarted, ActionPerformed, ActionCanceled }

    [Serializable]
    public struct InputBinding
    {
        public string path;
        public string groups;
        public string overridePath;

        public string effectivePath => overridePath ?? path;

        // Stand-in only: lets an asset's JSON list a binding as its bare path.
        public static implicit operator InputBinding(string path) => new InputBinding { path = path };
    }

    [Serializable]
    public class InputAction
    {
        public readonly struct CallbackContext
        {
            internal CallbackContext(InputAction action, InputControl control, InputActionPhase phase)
            {
                this.action = action;
                this.control = control;
                this.phase = phase;
            }

            public InputAction action { get; }
            public InputControl control { get; }
            public InputActionPhase phase { get; }
        }

        [NonSerialized] private int m_PerformedFrame = -1;

        public string name { get; private set; }
        public List<InputBinding> bindings = new List<InputBinding>();
        public InputActionPhase phase { get; private set; }
        public bool enabled => phase != InputActionPhase.Disabled;
        public InputControl activeControl { get; private set; }

        public event Action<CallbackContext> started, performed, canceled;

        public bool WasPerformedThisFrame() => InputSystem.IsThisFrame(m_PerformedFrame);
        public bool IsInProgress() => phase == InputActionPhase.Started || phase == InputActionPhase.Performed;

        public void Enable()
        {
            if (enabled) return;
            // Enabling sends no ActionEnabled to InputSystem.onActionChange here; Unity reports
            // it.
            phase = InputActionPhase.Waiting;
            InputSystem.s_EnabledActions.Add(this);
        }

        public void Disable()
        {
            if (!enabled) return;
            // Disabling drops the phase without a canceled callback or an ActionDisabled change;
            // Unity cancels an action in progress and reports ActionDisabled.
            phase = InputActionPhase.Disabled;
            activeControl = null;
            InputSystem.s_EnabledActions.Remove(this);
        }

        internal bool IsBoundTo(InputControl control) => bindings.Exists(b => InputSystem.FindControl(b.effectivePath) == control);

        // The control a stand-in key press uses: the first binding present here (keyboard or mouse), else any key.
        internal InputControl TriggerControl()
        {
            foreach (var binding in bindings)
                if (InputSystem.FindControl(binding.effectivePath) is InputControl control) return control;
            return Keyboard.current.anyKey;
        }

        // Global listeners hear of the change first, then the action's own callbacks run; exceptions are logged.
        internal void Fire(InputActionPhase newPhase, InputControl control)
        {
            phase = newPhase == InputActionPhase.Canceled ? InputActionPhase.Waiting : newPhase;
            activeControl = control;
            if (newPhase == InputActionPhase.Performed) m_PerformedFrame = InputSystem.eventFrame;
            InputSystem.NotifyActionChange(this, newPhase == InputActionPhase.Started ? InputActionChange.ActionStarted
                : newPhase == InputActionPhase.Performed ? InputActionChange.ActionPerformed : InputActionChange.ActionCanceled);
            var callbacks = newPhase == InputActionPhase.Started ? started : newPhase == InputActionPhase.Performed ? performed : canceled;
            if (callbacks != null)
                foreach (Action<CallbackContext> callback in callbacks.GetInvocationList())
                {
                    try { callback(new CallbackContext(this, control, newPhase)); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            if (newPhase == InputActionPhase.Canceled) activeControl = null;
        }

        public override string ToString() => name;
    }

    // Loaded from JSON: {"type":"InputActionAsset","actions":[{"name":"Cancel","bindings":["<Keyboard>/escape",{"path":"<Gamepad>/buttonEast","groups":"Gamepad"}]}]}
    public class InputActionAsset : ScriptableObject
    {
        [SerializeField] internal List<InputAction> actions = new List<InputAction>();

        public InputAction this[string actionNameOrId] =>
            FindAction(actionNameOrId) ?? throw new KeyNotFoundException($"Cannot find action '{actionNameOrId}' in '{name}'");

        // "Map/Action" names are accepted; the stand-in has a single list of actions.
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            // Only names are matched here; Unity also finds an action by its ID, and looks only in
            // the named map when given one.
            string actionName = actionNameOrId.Substring(actionNameOrId.LastIndexOf('/') + 1);
            var action = actions.Find(a => string.Equals(a.name, actionName, StringComparison.OrdinalIgnoreCase));
            if (action == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'");
            return action;
        }

        public void Enable() => actions.ForEach(a => a.Enable());
        public void Disable() => actions.ForEach(a => a.Disable());
    }

    // {"type":"InputActionReference","asset":"@Input/Controls","actionName":"Cancel"}
    public class InputActionReference : ScriptableObject
    {
        [SerializeField] private string actionName;

        public InputActionAsset asset { get; private set; }
        /// <summary>
        /// The action is found by name here; Unity's reference points at the action by its ID.
        /// </summary>
        public InputAction action => asset != null ? asset.FindAction(actionName) : null;
    }

    [Flags]
    public enum DisplayStringOptions { DontUseShortDisplayNames = 1, DontOmitDevice = 2, DontIncludeInteractions = 4, IgnoreBindingOverrides = 8 }

    public static class InputActionRebindingExtensions
    {
        // Waits for the next button pressed on a device and makes it the binding's override (or cancels on the canceling control).
        public sealed class RebindingOperation : IDisposable
        {
            private readonly InputAction m_Action;
            private readonly int m_BindingIndex;
            private string m_CancelPath;
            private Action<RebindingOperation> m_OnCancel, m_OnComplete;

            internal RebindingOperation(InputAction action, int bindingIndex)
            {
                m_Action = action;
                m_BindingIndex = bindingIndex;
            }

            public bool started => InputSystem.s_Rebinding == this;

            public RebindingOperation WithCancelingThrough(string binding) { m_CancelPath = binding; return this; }
            public RebindingOperation OnCancel(Action<RebindingOperation> callback) { m_OnCancel = callback; return this; }
            public RebindingOperation OnComplete(Action<RebindingOperation> callback) { m_OnComplete = callback; return this; }

            /// <summary>
            /// Starting does not check the action here; Unity throws an InvalidOperationException
            /// when the action being rebound is enabled.
            /// </summary>
            public RebindingOperation Start()
            {
                InputSystem.s_Rebinding = this;
                return this;
            }

            public void Cancel()
            {
                if (!started) return;
                InputSystem.s_Rebinding = null;
                m_OnCancel?.Invoke(this);
            }

            public void Dispose()
            {
                if (started) InputSystem.s_Rebinding = null;
            }

            internal void OnControl(InputControl control)
            {
                if (m_CancelPath != null && InputSystem.FindControl(m_CancelPath) == control) { Cancel(); return; }
                InputSystem.s_Rebinding = null;
                m_Action.ApplyBindingOverride(m_BindingIndex, "<" + control.device.name + ">/" + control.name);
                m_OnComplete?.Invoke(this);
            }
        }

        public static RebindingOperation PerformInteractiveRebinding(this InputAction action, int bindingIndex = -1) =>
            new RebindingOperation(action, bindingIndex < 0 ? 0 : bindingIndex);

        public static int GetBindingIndex(this InputAction action, string group = null, string path = null)
        {
            for (int i = 0; i < action.bindings.Count; i++)
            {
                var binding = action.bindings[i];
                if ((group == null || Array.IndexOf((binding.groups ?? "").Split(';'), group) >= 0) && (path == null || binding.path == path)) return i;
            }
            return -1;
        }

        // "<Keyboard>/escape" gives device layout "Keyboard", control path "escape" and the control's display name.
        public static string GetBindingDisplayString(this InputAction action, int bindingIndex, out string deviceLayoutName, out string controlPath, DisplayStringOptions options = 0)
        {
            // Only IgnoreBindingOverrides changes the result here; Unity also uses the other
            // options for short names, device names and interactions.
            var binding = action.bindings[bindingIndex];
            string path = (options & DisplayStringOptions.IgnoreBindingOverrides) != 0 ? binding.path : binding.effectivePath;
            int end = path.IndexOf('>');
            deviceLayoutName = path.StartsWith("<") && end > 0 ? path.Substring(1, end - 1) : null;
            controlPath = end > 0 ? path.Substring(end + 2) : path;
            return InputSystem.FindControl(path)?.displayName ?? new InputControl(controlPath).displayName;
        }

        public static string GetBindingDisplayString(this InputAction action, int bindingIndex, DisplayStringOptions options = 0) =>
            action.GetBindingDisplayString(bindingIndex, out _, out _, options);

        public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path)
        {
            var binding = action.bindings[bindingIndex];
            binding.overridePath = path;
            action.bindings[bindingIndex] = binding;
        }

        public static void RemoveBindingOverride(this InputAction action, int bindingIndex) => action.ApplyBindingOverride(bindingIndex, null);

        public static void RemoveAllBindingOverrides(this InputActionAsset asset)
        {
            foreach (var action in asset.actions)
                for (int i = 0; i < action.bindings.Count; i++) action.RemoveBindingOverride(i);
        }

        // {"bindings":[{"action":"Cancel","index":0,"path":"<Keyboard>/q"}]}
        public static string SaveBindingOverridesAsJson(this InputActionAsset asset)
        {
            // Each entry names the action and the binding's index; Unity identifies a binding by
            // its id and also saves interactions and processors.
            var list = new JArray();
            foreach (var action in asset.actions)
                for (int i = 0; i < action.bindings.Count; i++)
                    if (action.bindings[i].overridePath != null)
                        list.Add(new JObject { ["action"] = action.name, ["index"] = i, ["path"] = action.bindings[i].overridePath });
            return new JObject { ["bindings"] = list }.ToString(Formatting.None);
        }

        public static void LoadBindingOverridesFromJson(this InputActionAsset asset, string json, bool removeExisting = true)
        {
            if (removeExisting) asset.RemoveAllBindingOverrides();
            foreach (var entry in JObject.Parse(json)["bindings"] ?? new JArray())
            {
                var action = asset.FindAction((string)entry["action"]);
                // An entry without an index applies to binding 0; Unity matches entries to
                // bindings by id.
                int index = (int?)entry["index"] ?? 0;
                if (action != null && index < action.bindings.Count) action.ApplyBindingOverride(index, (string)entry["path"]);
            }
        }
    }
}
