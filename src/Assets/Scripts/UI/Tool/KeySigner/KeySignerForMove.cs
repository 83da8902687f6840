/*
 * Drives a UI selectable from both pointer hover and a bound input action, so the same control can
 * be hovered, navigated or pressed through a key hint. PointEnter and PointExit set the selecting
 * flag and switch the target's navigation between automatic and none, so directional navigation
 * only reaches it while hovered. OnPerformed runs when the action fires. It rejects presses that
 * are stale, blocked or held together with other keys. It then closes any drag or preview and
 * submits, reselects or deselects the target. OnDisable unsubscribes both input handlers and
 * resets this state.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;
using UnityEngine.UI;

public class KeySignerForMove : KeySigner
{
    /// <summary>
    /// The hover flag and its timer restart only when keyboard hints are off. The selecting flag is
    /// set either way, and OnPerformed reads it for gamepad presses.
    /// </summary>
    protected override void PointEnter()
    {
        if (!Define.systemValue.keyboardShowOn)
        {
            hover = true;
            timeCount = 0;
        }

        selecting = true;
        (target as ButtonExtension).navigation = navigation;
    }

    protected override void PointExit()
    {
        if (!Define.systemValue.keyboardShowOn)
        {
            hover = false;
            timeCount = 0;
            // With keyboard hints off, the hint icon is hidden as soon as the pointer leaves.
            keySignerIcon.Disable();
        }

        selecting = false;
        (target as ButtonExtension).navigation = navigationOff;
    }

    /// <summary>
    /// Clears the flags and switches navigation off, so a later enable starts unhovered.
    /// </summary>
    protected override void OnDisable()
    {
        changed = false;
        inputActionReference.action.performed -= OnPerformed;
        InputSystem.onActionChange -= OnActionChange;
        hover = false;
        selecting = false;
        (target as ButtonExtension).navigation = navigationOff;
    }

    protected override void OnPerformed(InputAction.CallbackContext callbackContext)
    {
        if (!target.IsInteractable())
        {
            return;
        }

        if (inputing)
        {
            return;
        }

        // Ignores callbacks that do not come from a press in the current frame.
        if (!callbackContext.action.WasPerformedThisFrame())
        {
            return;
        }

        if (GameMasterManager.GUIOpen)
        {
            return;
        }

        foreach (var cur in callbackContext.control.device.allControls) //检查控制器是否当前按下任何按键
        {
            // AnyKeyControl reads as pressed while any key is held, including the triggering one,
            // so it is skipped.
            if (cur is AnyKeyControl)
            {
                continue;
            }

            if (!cur.IsPressed())
            {
                continue;
            }

            if (cur == callbackContext.control)
            {
                continue;
            }

            // A control whose path contains, or is contained in, the triggering control's path
            // counts as the same press.
            if (cur.path.Contains(callbackContext.control.path))
            {
                continue;
            }

            if (callbackContext.control.path.Contains(cur.path))
            {
                continue;
            }

            // Another, unrelated control is held, so this combination does nothing.
            return;
        }

        // Ends any drag, exchange or preview before the target reacts.
        if (Singleton<DragManager>.Instance().isDragging)
        {
            Singleton<DragManager>.Instance().CancelSelectAndRemoved();
        }

        if (Singleton<PreviewManager>.Instance().isExchanging)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }

        if (Singleton<PreviewManager>.Instance().isPreviewing)
        {
            Singleton<PreviewManager>.Instance().EndPreview();
        }

        //对象已经被销毁
        if (target.IsDestroyed())
        {
            return;
        }

        //手柄下当前不被选择的情况下，重新选择该按钮
        if (Singleton<UIControllerManager>.Instance().lastDevice is Gamepad && !selecting)
        {
            // With a gamepad and the target not selecting, this press only schedules a reselect on
            // the next frame and does not submit.
            Singleton<MonoManager>.Instance().StartCoroutine(
                Singleton<UIControllerManager>.Instance().ReselectSelectableTargetNextFrame(this.target));
            return;
        }

        if (target is Button)
        {
            // Clears the current selection before submitting with a null event; a toggle does the
            // same.
            Singleton<UIControllerManager>.Instance().DeselectCurrent();
            (target as Button).OnSubmit(null);
            return;
        }
        else if (target is Toggle)
        {
            Singleton<UIControllerManager>.Instance().DeselectCurrent();
            (target as Toggle).OnSubmit(null);
            return;
        }

        // For other selectables, a successful reselect selects the target; otherwise a target that
        // is already current is deselected.
        if (Singleton<UIControllerManager>.Instance().ReselectSelectablAnyController(target))
        {
            target.OnSelect(null);
            return;
        }

        if (Singleton<UIControllerManager>.Instance().CheckCurrent(target.gameObject))
        {
            target.OnDeselect(null);
        }
    }

    /// <summary>
    /// Automatic navigation is assigned on pointer enter and the None mode on exit or disable.
    /// </summary>
    Navigation navigation = new Navigation() { mode = Navigation.Mode.Automatic };
    Navigation navigationOff = new Navigation() { mode = Navigation.Mode.None };
    bool selecting;
}
