/*
 * Gives a button or selectable one fixed four-state colour scheme, for both its tint and its
 * label. Awake writes hard-coded RGBA values into the public colour fields, which replaces
 * anything set in the inspector. It then calls Set, and OnEnable calls Set again. Set builds a
 * ColorBlock and pushes it, along with the text colours, onto a ButtonExtension, a
 * SelectableExtension, or both, on the same GameObject. Because of ExecuteInEditMode, this also
 * runs in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

[ExecuteInEditMode]
public class IconColorSet : MonoBehaviour
{
    public Color normalColor;
    public Color hoverColor;
    public Color pressedColor;
    public Color disableColor;

    public Color textNormalColor;
    public Color textHoverColor;
    public Color textPressedColor;
    public Color textDisableColor;

    void Awake()
    {
        normalColor = UtilsClass.GetColor255(38, 219, 255,255);
        hoverColor = UtilsClass.GetColor255(255, 255, 38,255);
        pressedColor = UtilsClass.GetColor255(23, 195, 230,255);
        disableColor = UtilsClass.GetColor255(130, 149, 153,255);

        textNormalColor = UtilsClass.GetColor255(204, 247, 255,255);
        textHoverColor = UtilsClass.GetColor255(255, 255, 204,255);
        textPressedColor = UtilsClass.GetColor255(170, 220, 229,255);
        textDisableColor = UtilsClass.GetColor255(153, 153, 153,255);
        Set();
    }

    private void OnEnable()
    {
        Set();
    }

    /// <summary>
    /// Hover colour is reused as selectedColor, so a control selected by keyboard or gamepad looks
    /// the same as one under the mouse.
    /// </summary>
    void Set()
    {
        ColorBlock cb = new ColorBlock();
        cb.normalColor = normalColor;
        cb.highlightedColor = hoverColor;
        cb.pressedColor = pressedColor;
        cb.selectedColor = hoverColor;
        cb.disabledColor = disableColor;
        cb.colorMultiplier = 1.0f;
        cb.fadeDuration = 0.1f;

        var buttonExtension = GetComponent<ButtonExtension>();
        if (buttonExtension != null)
        {
            // The image is forced to white because ColorTint multiplies the graphic's own colour
            // by the tint; any other base colour would shift every state away from the block's
            // values.
            buttonExtension.transition = Selectable.Transition.ColorTint;
            buttonExtension.image.color = Color.white;
            buttonExtension.colors = cb;

            var buttonExtensionProperty = GetComponent<ButtonExtensionProperty>();
            if (buttonExtensionProperty != null)
            {
                if (buttonExtensionProperty.text != null)
                {
                    // Only the normal text colour is applied directly. The hover, pressed and
                    // disabled text colours are just stored on the property component for it to
                    // apply on state changes. With no text assigned, none of them is set.
                    buttonExtensionProperty.text.color = textNormalColor;
                    buttonExtensionProperty.textHoverColor = textHoverColor;
                    buttonExtensionProperty.textButtonDownColor = textPressedColor;
                    buttonExtensionProperty.textDisableColor = textDisableColor;
                }
            }
        }
        var selectableExtension = GetComponent<SelectableExtension>();
        if (selectableExtension != null)
        {
            selectableExtension.transition = Selectable.Transition.ColorTint;
            selectableExtension.image.color = Color.white;
            selectableExtension.colors = cb;

            var selectableExtensionProperty = GetComponent<SelectableExtensionProperty>();
            if (selectableExtensionProperty != null)
            {
                if (selectableExtensionProperty.text != null)
                {
                    selectableExtensionProperty.text.color = textNormalColor;
                    selectableExtensionProperty.textHoverColor = textHoverColor;
                    selectableExtensionProperty.textPressColor = textPressedColor;
                    selectableExtensionProperty.textDisableColor = textDisableColor;
                }
            }
        }
    }
}
