/*
 * Shows gamepad button icons for a list of actions while a gamepad is the active device. It
 * listens to every action in the input system, not only the listed ones. Any performed action from
 * a non-gamepad device hides content. When a gamepad performs an action, the icons are refreshed,
 * but only if the device differs from the previous one. icons and inputActionReferences are
 * matched by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class KeyDisplayer : MonoBehaviour
{
    public List<InputActionReference> inputActionReferences;
    public List<Image> icons;
    public GameObject content;
    private InputDevice lastDevice;

    void OnEnable()
    {
        InputSystem.onActionChange += OnActionChange;
    }

    void OnDisable()
    {
        InputSystem.onActionChange -= OnActionChange;
    }

    private void OnActionChange(object obj, InputActionChange change)
    {
        if (change != InputActionChange.ActionPerformed)
            return;
        // Returns only when the icon list is empty but references exist. Other count mismatches
        // still reach the loop below.
        if (icons.Count == 0 && icons.Count != inputActionReferences.Count)
        {
            return;
        }
        var device = (obj as InputAction).activeControl.device;
        if (!(device is Gamepad))
        {
            content.SetActive(false);
            return;
        }
        content.SetActive(true);
        bool deviceChanged = lastDevice != device;
        lastDevice = device;
        for (int i = 0; i < inputActionReferences.Count; i++)
        {
            if (!(device is Gamepad))
            {
                icons[i].gameObject.SetActive(false);
                return;
            }
            if (deviceChanged)
            {
                // device1 receives the binding's device layout name and input its control path.
                // These pick the sprite set and the sprite.
                if (TryGetCurrentInputForAction(inputActionReferences[i], out string device1, out string input))
                {
                    if (String.IsNullOrEmpty(device1) || String.IsNullOrEmpty(input))
                    {
                        return;
                    }
                    // DualShock is tested first because DualShock layouts are themselves based on
                    // Gamepad and would otherwise get the Xbox icons.
                    if (InputSystem.IsFirstLayoutBasedOnSecond(device1, "DualShockGamepad"))
                    {
                        icons[i].sprite = UIManager.Instance().gamepadIconsContainter.ps4.GetSprite(input);
                    }
                    else if (InputSystem.IsFirstLayoutBasedOnSecond(device1, "Gamepad"))
                    {
                        icons[i].sprite = UIManager.Instance().gamepadIconsContainter.xbox.GetSprite(input);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Finds the action's binding for the current control scheme and returns true only when a
    /// non-empty control path comes back.
    /// </summary>
    private bool TryGetCurrentInputForAction(InputActionReference inputActionReference, out string device, out string input)
    {
        var bindingIndex = inputActionReference.action.GetBindingIndex(UIManager.Instance().input.currentControlScheme);
        var localizedBinding = inputActionReference.action.GetBindingDisplayString(bindingIndex, out device, out input, 0);
        return !String.IsNullOrEmpty(input);
    }
}
