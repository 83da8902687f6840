/*
 * Shows the key hint that matches an input device: the gamepad icon, the keyboard image with its
 * text, or nothing. The owning KeySigner hands itself over through Init, and OnEnable asks it to
 * recheck the icons when a visible image has no sprite. Enable and EnableByHover both return
 * whether the hint ended up shown. Unlike EnableByHover, Enable also requires the global
 * keyboard-hint switch. Disable hides the root object and both images.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using TMPro;

public class KeySignerIcon : MonoBehaviour
{
    public Image icon;
    public Image iconKeyBoard;
    public TextMeshProUGUI iconKeyBoardText;

    KeySigner keySigner;

    void Awake()
    {
        // The label stays active, so whether its text is empty, not whether it is active, decides
        // if keyboard hints appear.
        iconKeyBoardText.gameObject.SetActive(true);
    }

    public void Init(KeySigner keySigner)
    {
        this.keySigner = keySigner;
    }

    private void OnEnable()
    {
        // Before Init the owner is null and no check runs.
        if (keySigner != null)
        {
            // Example: the icon is active but its sprite is still null, so the owner is asked to
            // refresh.
            if ((icon.gameObject.activeSelf && icon.sprite == null) ||
                (iconKeyBoard.gameObject.activeSelf && iconKeyBoard.sprite == null))
            {
                keySigner.IconCheck();
            }
        }
    }

    public bool Enable(InputDevice inputDevice)
    {
        if (inputDevice is Gamepad)
        {
            icon.gameObject.SetActive(true);
            iconKeyBoard.gameObject.SetActive(false);
            gameObject.SetActive(true);
            return true;
        }
        else if (inputDevice is Keyboard || inputDevice is Mouse)
        {
            // A keyboard or mouse hint needs the switch on and a non-empty label. Failing either
            // hides everything and returns false.
            if (!Define.systemValue.keyboardShowOn || string.IsNullOrEmpty(iconKeyBoardText.text))
            {
                Disable();
                return false;
            }

            icon.gameObject.SetActive(false);
            iconKeyBoard.gameObject.SetActive(true);
            gameObject.SetActive(true);
            return true;
        }
        else
        {
            // Any other device, or null, hides both images and the root.
            icon.gameObject.SetActive(false);
            iconKeyBoard.gameObject.SetActive(false);
            gameObject.SetActive(false);
            return false;
        }
    }
    /// <summary>
    /// Same as Enable, except that the keyboard-hint switch is not checked; only an empty label
    /// blocks a keyboard or mouse hint.
    /// </summary>
    public bool EnableByHover(InputDevice inputDevice)
    {
        if (inputDevice is Gamepad)
        {
            icon.gameObject.SetActive(true);
            iconKeyBoard.gameObject.SetActive(false);
            gameObject.SetActive(true);
            return true;
        }
        else if ((inputDevice is Keyboard) || (inputDevice is Mouse))
        {
            //没文字就不显示键盘提示（方向键默认不显示）
            if (string.IsNullOrEmpty(iconKeyBoardText.text))
            {
                Disable();
                return false;
            }

            icon.gameObject.SetActive(false);
            iconKeyBoard.gameObject.SetActive(true);
            gameObject.SetActive(true);
            return true;
        }
        else
        {
            icon.gameObject.SetActive(false);
            iconKeyBoard.gameObject.SetActive(false);
            gameObject.SetActive(false);
            return false;
        }
    }

    public void Disable()
    {
        // Each object is deactivated only if it is active itself, so hidden parts are left alone.
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        if (icon.gameObject.activeSelf)
        {
            icon.gameObject.SetActive(false);
        }

        if (iconKeyBoard.gameObject.activeSelf)
        {
            iconKeyBoard.gameObject.SetActive(false);
        }
    }
}
