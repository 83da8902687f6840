/*
 * Shows one binding of a named input action and lets the player rebind it interactively. The
 * action is looked up by name on UIManager's input component on every use. Clicking the child
 * button starts the rebind. Cancel and complete both end in RebindOver, which restores the action
 * and overlay, refreshes the label and writes the overrides to PlayerPrefs as JSON. ResetToDefault
 * takes the same refresh-and-save path.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// 改键条目：显示动作第bindingIndex个绑定的按键，点击按钮后等待新按键
/// 改键结果存入PlayerPrefs["rebinds"]，启动时由UIControllerManager读取
/// </summary>
public class RebindActionUI : MonoBehaviour
{
    public string actionName;
    public int bindingIndex;
    public TextMeshProUGUI bindingText;
    public GameObject rebindOverlay;

    /// <summary>
    /// Set while an interactive rebind is waiting for a key, so a second click does not start
    /// another operation.
    /// </summary>
    private bool rebinding;

    private void Awake()
    {
        GetComponentInChildren<ButtonExtension>().AddOnClick(StartRebind);
    }

    private InputAction GetAction()
    {
        return Singleton<UIManager>.Instance().input.actions[actionName];
    }

    public void UpdateBindingDisplay()
    {
        bindingText.text = GetAction().GetBindingDisplayString(bindingIndex, out _, out _, 0);
    }

    private void StartRebind()
    {
        if (rebinding)
        {
            return;
        }
        rebinding = true;

        InputAction action = GetAction();
        // The action is disabled while the rebind listens for input; RebindOver is the only place
        // that enables it again.
        action.Disable();
        if (rebindOverlay != null)
        {
            rebindOverlay.SetActive(true);
        }
        // Escape cancels. Cancel and complete share one handler, so the flag, the overlay and the
        // action's enabled state are restored either way.
        action.PerformInteractiveRebinding(bindingIndex)
            .WithCancelingThrough("<Keyboard>/escape")
            .OnCancel(operation => RebindOver(action, operation))
            .OnComplete(operation => RebindOver(action, operation))
            .Start();
    }

    private void RebindOver(InputAction action, IDisposable operation)
    {
        // The rebinding operation is disposed here, inside its own callback, before the display is
        // refreshed.
        operation.Dispose();
        rebinding = false;
        action.Enable();
        if (rebindOverlay != null)
        {
            rebindOverlay.SetActive(false);
        }
        UpdateBindingDisplay();
        SaveOverrides();
    }

    public void ResetToDefault()
    {
        // Removing the override brings back the binding from the asset, and the label and saved
        // JSON then follow it.
        GetAction().RemoveBindingOverride(bindingIndex);
        UpdateBindingDisplay();
        SaveOverrides();
    }

    private void SaveOverrides()
    {
        // Serializes the overrides of every action in the asset, not only this one, so the single
        // key always holds the full set.
        PlayerPrefs.SetString("rebinds", Singleton<UIManager>.Instance().input.actions.SaveBindingOverridesAsJson());
        PlayerPrefs.Save();
    }
}
