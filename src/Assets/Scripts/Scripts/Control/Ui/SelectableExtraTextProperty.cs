/*
 * Tints a TextMeshProUGUI label to follow a SelectableExtension's state, using the same 0 to 4
 * state codes as the other extra-property components.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SelectableExtraTextProperty : MonoBehaviour
{
    private const int StateNormal = 0;
    private const int StateHighlighted = 1;
    private const int StatePressed = 2;
    private const int StateSelected = 3;
    private const int StateDisabled = 4;

    public SelectableExtension selectableExtension;
    public TextMeshProUGUI text;
    private Color normalColor;
    public Color textHoverColor;
    public Color textButtonDownColor;
    public Color textDisableColor;

    private void Awake()
    {
        // Captured in Awake, before Start subscribes, so the restored normal color is the label's
        // starting color rather than one applied by a transition.
        normalColor = text.color;
    }

    private void Start()
    {
        if (selectableExtension == null)
        {
            return;
        }
        selectableExtension.AddTransition(OnTransition);

    }

    private void OnTransition(int arg)
    {
        // Unknown codes fall through every case, leaving the current color in place.
        switch (arg)
        {
            case StateNormal:
                text.color = normalColor;
                break;

            case StateHighlighted:
                text.color = textHoverColor;
                break;

            case StatePressed:
                text.color = textButtonDownColor;
                break;

            // Selected shares the hover color.
            case StateSelected:
                text.color = textHoverColor;
                break;

            case StateDisabled:
                text.color = textDisableColor;
                break;
        }
    }

}
