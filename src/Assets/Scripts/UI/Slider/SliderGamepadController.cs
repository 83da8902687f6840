/*
 * Switches a slider between pointer and gamepad control and drives it from two input actions. Each
 * performed input action reports its device. Input from a device that is not a gamepad makes the
 * Slider itself interactable and disables the SelectableExtension, and gamepad input does the
 * reverse. While the extension is selected, the left and right markers are shown. On every frame
 * where both markers are active, Update invokes leftAction or rightAction for each action in
 * progress.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.UI;
public class SliderGamepadController : MonoBehaviour
{
    public Slider slider;
    public Image leftShow, rightShow;
    public InputActionReference inputActionReferenceLeft;
    public InputActionReference inputActionReferenceRight;
    SelectableExtension selectableExtension;
    private void Awake()
    {
        selectableExtension = GetComponent<SelectableExtension>();
        selectableExtension.AddOnSelect(OnSelected);
        selectableExtension.AddDeselect(OnDeselected);
        leftShow.gameObject.SetActive(false);
        rightShow.gameObject.SetActive(false);
        // The handler is registered globally, so OnDestroy has to remove it, or it would stay
        // registered after this object is gone.
        InputSystem.onActionChange += OnActionChange;
    }
    private void OnDestroy()
    {
        InputSystem.onActionChange -= OnActionChange;
    }
    private void OnActionChange(object obj, InputActionChange change)
    {
        if (change != InputActionChange.ActionPerformed) return;
        // Inactive sliders ignore input, so a hidden slider never changes its interactable state.
        if (!gameObject.activeInHierarchy) return;
        InputDevice device = (obj as InputAction).activeControl.device;
        if (!(device is Gamepad))
        {
            selectableExtension.enabled = false;
            slider.interactable = true;
        }
        else
        {
            selectableExtension.enabled = true;
            slider.interactable = false;
        }
        if (lastDevice == device) return;
        lastDevice = device;

    }
    private void Update()
    {
        // Both markers are active only between OnSelected and OnDeselected, so only the selected
        // slider responds. The events fire once per frame for as long as an action stays in
        // progress.
        if (!leftShow.gameObject.activeSelf || !rightShow.gameObject.activeSelf) return;
        if (selectableExtension.interactable)
        {
            if (inputActionReferenceLeft.action.IsInProgress())
            {
                leftAction.Invoke();
            }
            if (inputActionReferenceRight.action.IsInProgress())
            {
                rightAction.Invoke();
            }
        }
    }
    private void OnSelected()
    {
        leftShow.gameObject.SetActive(true);
        rightShow.gameObject.SetActive(true);
    }
    private void OnDeselected()
    {
        leftShow.gameObject.SetActive(false);
        rightShow.gameObject.SetActive(false);
    }
    public UnityEvent leftAction, rightAction;
    InputDevice lastDevice;
}
