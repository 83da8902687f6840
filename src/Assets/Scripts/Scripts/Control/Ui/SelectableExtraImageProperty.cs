/*
 * Recolors an Image to follow a SelectableExtension's state changes. Awake saves the image's
 * starting color as the normal color, then Start registers OnTransition through AddTransition,
 * which maps each state code onto one of the configured colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableExtraImageProperty : MonoBehaviour
{
    private const int StateNormal = 0;
    private const int StateHighlighted = 1;
    private const int StatePressed = 2;
    private const int StateSelected = 3;
    private const int StateDisabled = 4;

    public SelectableExtension selectableExtension;
    public Image image;
    private Color normalColor;
    public Color hoverColor;
    public Color buttonDownColor;
    public Color disableColor;

    private void Awake()
    {
        normalColor = image.color;
    }

    private void Start()
    {
        // With no extension assigned, nothing is registered and the image keeps its starting
        // color.
        if (selectableExtension == null)
        {
            return;
        }
        selectableExtension.AddTransition(OnTransition);

    }

    private void OnTransition(int arg)
    {
        // Codes outside 0 to 4 match no case and leave the color as it was.
        switch (arg)
        {
            case StateNormal:
                image.color = normalColor;
                break;
            
            case StateHighlighted:
                image.color = hoverColor;
                break;
            
            case StatePressed:
                image.color = buttonDownColor;
                break;
            
            // Selected reuses the hover color, so a selected control looks the same as a hovered
            // one.
            case StateSelected:
                image.color = hoverColor;
                break;

            case StateDisabled:
                image.color = disableColor;
                break;
        }
    }
}
