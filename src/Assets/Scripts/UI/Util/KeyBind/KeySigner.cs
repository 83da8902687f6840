/*
 * Makes an input action act as a shortcut for the Selectable on the same GameObject and shows the
 * bound key through a KeySignerIcon. When the action fires, Buttons and Toggles are submitted, and
 * other selectables are selected or deselected. The icon is either always shown, when
 * Define.systemValue.keyboardShowOn is set, or shown only after the pointer hovers for timeLimit
 * seconds. EventCenter listeners live from Awake to OnDestroy. The action and input-system
 * callbacks are added in the first LateUpdate after enabling and removed in OnDisable.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;

public class KeySigner : MonoBehaviour
{
    protected Selectable target;
    public InputActionReference inputActionReference;
    public KeySignerIcon keySignerIcon;
    protected Sprite sprite;
    /// <summary>
    /// Static, so it is shared by every KeySigner. While true, all shortcuts are ignored.
    /// </summary>
    public static bool inputing=false;
    /// <summary>
    /// Set once the callbacks are attached in LateUpdate. OnDisable clears it, so each enable
    /// attaches them exactly once.
    /// </summary>
    protected bool changed;
    protected string devicePath;
    protected string controlPath;
    /// <summary>
    /// Display string of the binding, shown as text when the device is not a gamepad layout.
    /// </summary>
    protected string v;
    /// <summary>
    /// Device the icon was last resolved for. IconCheck and OnActionChange compare against it to
    /// decide when to re-resolve.
    /// </summary>
    protected InputDevice lastDevice;
    public bool hover=false;
    public float timeLimit = 0.75f;
    public float timeCount;

    private void Awake()
    {   
        target = GetComponent<Selectable>();

        if (keySignerIcon!=null)
        {
            keySignerIcon.Init(this);
            if(!Define.systemValue.keyboardShowOn)
                keySignerIcon.Disable();
            else
                SetInfo();//一开始获取控制图标
        }

        // Hover handlers are only attached when there is an icon, so PointExit can use
        // keySignerIcon without a null check. A selectable of a type not listed here gets no hover
        // handling.
        if (keySignerIcon != null)
        {
            if (target is ButtonExtension)
            {
                (target as ButtonExtension).AddPointEnter(PointEnter);
                (target as ButtonExtension).AddPointExit(PointExit);
            }
            else if (target is SelectableExtension)
            {
                (target as SelectableExtension).AddPointEnter(PointEnter);
                (target as SelectableExtension).AddPointExit(PointExit);
            }
            else if (target is ToggleExtension)
            {
                (target as ToggleExtension).AddPointEnter(PointEnter);
                (target as ToggleExtension).AddPointExit(PointExit);
            }
            else if (target is SliderExtension)
            {
                (target as SliderExtension).AddPointEnter(PointEnter);
                (target as SliderExtension).AddPointExit(PointExit);
            }
            else if (target is DropDownTMPExtension)
            {
                (target as DropDownTMPExtension).AddPointEnter(PointEnter);
                (target as DropDownTMPExtension).AddPointExit(PointExit);
            }
        }
        //添加监听
        EventCenter.Instance().AddEventListener(EventName.keysignerRefresh, SetInfo);
        // keysignerRefresh is raised when the rebind panel closes, and keyboardShowOn when keys
        // are reset. Both must be removed in OnDestroy, as EventCenter outlives this object.
        EventCenter.Instance().AddEventListener(EventName.keyboardShowOn, KeyboardShowOn);
    }

    private void OnDestroy()
    {
        EventCenter.Instance().RemoveEventListener(EventName.keysignerRefresh, SetInfo);
        EventCenter.Instance().RemoveEventListener(EventName.keyboardShowOn, KeyboardShowOn);
    }

    /// <summary>
    /// Hover timing only matters when icons are not always shown, and entering restarts the timer.
    /// </summary>
    protected virtual void PointEnter()
    {
        if(!Define.systemValue.keyboardShowOn)
        {
            hover = true;
            timeCount = 0;
        }
    }
    protected virtual void PointExit()
    {
        if (!Define.systemValue.keyboardShowOn)
        {
            hover = false;
            timeCount = 0;
            keySignerIcon.Disable();
        }
    }

    private void LateUpdate()
    {
        if (!changed)
        {
            changed = true;
            inputActionReference.action.performed += OnPerformed;
            InputSystem.onActionChange += OnActionChange;
        }

        if(!Define.systemValue.keyboardShowOn)
        {
            if (hover && keySignerIcon != null)
            {
                // The timer resets after firing, so while hovering the icon is re-resolved every
                // timeLimit seconds; with 0.75 at 60 fps, about every 45 frames.
                timeCount += Time.deltaTime;
                if (timeCount >= timeLimit)
                {
                    timeCount = 0;
                    SetInfo();
                    keySignerIcon.EnableByHover(UIControllerManager.Instance().lastDevice);
                }
            }
        }
   
        // Runs whatever the show setting is: a hidden icon on an interactable target is passed to
        // IconCheck every frame.
        if(target.IsInteractable()&& keySignerIcon != null)
        {
            if(!keySignerIcon.gameObject.activeSelf)
            {
                IconCheck();
            }
        }
    }

    private void OnEnable()
    {
        if (keySignerIcon != null)
        {
            keySignerIcon.Enable(UIControllerManager.Instance().lastDevice);
        }
    }

    /// <summary>
    /// Overrides must call this base so the callbacks are detached and re-attached cleanly.
    /// </summary>
    protected virtual void OnDisable()
    {
        changed = false;
        inputActionReference.action.performed -= OnPerformed;
        InputSystem.onActionChange -= OnActionChange;
        hover = false;
    }

    void KeyboardShowOn()
    {
        if (!gameObject.activeSelf)
            return;
        if (keySignerIcon != null)
        {
            SetInfo();
            keySignerIcon.Enable(UIControllerManager.Instance().lastDevice);
        }
    }

    /// <summary>
    /// Hides the icon for a non-interactable target. A visible icon is re-resolved only when the
    /// controller manager's last device differs, and a hidden one is enabled.
    /// </summary>
    public void IconCheck()
    {
        if (keySignerIcon == null)
            return;
        if(!target.IsInteractable())
        {
            if (keySignerIcon.gameObject.activeSelf)
            {
                keySignerIcon.Disable();
            }
            return;
        }

        if (keySignerIcon.gameObject.activeSelf)
        {
            if (UIControllerManager.Instance().lastDevice != lastDevice)
            {
                SetInfo();
            }
        }
        else
        {
            keySignerIcon.Enable(UIControllerManager.Instance().lastDevice);
        }
    }

    private void SetInfo()
    {
        if (keySignerIcon == null)
            return;
        if (TryGetCurrentInputForAction(out devicePath, out controlPath, out v))
        {
            if (String.IsNullOrEmpty(devicePath) || String.IsNullOrEmpty(controlPath))
            {
                return;
            }
            // DualShock comes before Gamepad because its layouts are based on Gamepad. In the
            // fallback branch the previous sprite is kept and the display string is shown as text.
            if (InputSystem.IsFirstLayoutBasedOnSecond(devicePath, "DualShockGamepad"))
            {
                sprite = UIManager.Instance().gamepadIconsContainter.ps4.GetSprite(controlPath);
                keySignerIcon.icon.sprite = sprite;
                keySignerIcon.iconKeyBoardText.text = null;
            }
            else if (InputSystem.IsFirstLayoutBasedOnSecond(devicePath, "Gamepad"))
            {
                sprite = UIManager.Instance().gamepadIconsContainter.xbox.GetSprite(controlPath);
                keySignerIcon.icon.sprite = sprite;
                keySignerIcon.iconKeyBoardText.text = null;
            }
            else
            {
                keySignerIcon.icon.sprite = sprite;
                keySignerIcon.iconKeyBoardText.text = v;
            }
            // Updated only after a successful lookup. A missing binding hides the icon instead.
            lastDevice = UIControllerManager.Instance().lastDevice;
        }
        else
        {
            keySignerIcon.Disable();
        }
    }

    /// <summary>
    /// Receives every performed action in the input system. It is skipped while hovering so the
    /// hover timer alone controls the icon.
    /// </summary>
    protected void OnActionChange(object obj, InputActionChange change)
    {
        if (change != InputActionChange.ActionPerformed)
            return;
        if (keySignerIcon == null)
            return;
        if (!gameObject.activeInHierarchy)
            return;
        if (hover)
            return;
        if (target != null)
        {
            var device = (obj as InputAction).activeControl.device;
            if (device != lastDevice)
            {
                IconCheck();
            }
            if(!target.IsInteractable())
            {
                keySignerIcon.Disable();
                return;
            }
            else
            {
                keySignerIcon.Enable(device);
            }
        }
    }



    protected virtual void OnPerformed(InputAction.CallbackContext callbackContext)
    {
        if (!target.IsInteractable())
            return;
        if (inputing)
            return;
        // Together with the static flag and GUI check, this keeps the shortcut from firing in
        // frames where the action was not performed.
        if (!callbackContext.action.WasPerformedThisFrame())
            return;
        if (GameMasterManager.GUIOpen)
            return;

        //获取按键
        foreach (var control in callbackContext.control.device.allControls)
        {
            // Rejects chords: another pressed control on the same device cancels the shortcut
            // unless one path contains the other. For example, /Keyboard/leftShift held with
            // /Keyboard/e returns, while /Gamepad/leftStick/x with /Gamepad/leftStick does not.
            if (!(control is AnyKeyControl) && control.IsPressed() && control != callbackContext.control
                && !control.path.Contains(callbackContext.control.path) && !callbackContext.control.path.Contains(control.path))
            {
                return;
            }
        }

        //拖动取消
        if (DragManager.Instance().isDragging)
        {
            DragManager.Instance().CancelSelectAndRemoved();
        }

        //预览取消
        if (PreviewManager.Instance().isExchanging)
        {
            PreviewManager.Instance().EndPreview();
        }

        if (PreviewManager.Instance().isPreviewing)
        {
            PreviewManager.Instance().EndPreview();
        }

        //有可能在处理程序中删除了目标
        if (target.IsDestroyed())
            return;

        // Button and Toggle are tested before the generic case and submitted with a null event
        // after clearing the current selection.
        if (target is Button)
        {
            UIControllerManager.Instance().DeselectCurrent();
            (target as Button).OnSubmit(null);
            return;
        }
        else if (target is Toggle)
        {
            UIControllerManager.Instance().DeselectCurrent();
            (target as Toggle).OnSubmit(null);
            return;
        }
        else
        {
            // When the controller manager accepts the reselection the target is selected;
            // otherwise, if it is already current, it is deselected.
            if (UIControllerManager.Instance().ReselectSelectablAnyController(target))
            {
                target.OnSelect(null);
                return;
            }
            else if (UIControllerManager.Instance().CheckCurrent(target.gameObject))
            {
                target.OnDeselect(null);
                return;
            }
        }
    }
    /// <summary>
    /// All outputs start null. A binding index of -1 means the current control scheme has no
    /// binding, so the result is false.
    /// </summary>
    private bool TryGetCurrentInputForAction(out string device, out string input, out string v)
    {
        input = null;
        device = null;
        v = null;
        var bindingIndex = inputActionReference.action.GetBindingIndex(UIManager.Instance().input.currentControlScheme);
        if (bindingIndex != -1)
            v = inputActionReference.action.GetBindingDisplayString(bindingIndex, out device, out input, 0);
        return !String.IsNullOrEmpty(input);
    }

}
