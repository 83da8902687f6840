/*
 * Data component with no behavior of its own; it stores Inspector-set hover sound, text colors,
 * material, selection frame and hover scaling values for other code to read.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SelectableExtensionProperty : MonoBehaviour
{

    public string hoverSound = "Button/Button_Hover";
    public TextMeshProUGUI text;
    public Color textHoverColor;
    public Color textPressColor;
    public Color textDisableColor;
    public Material hoverMaterial;
    public GameObject selectFrame;

    public float hoverScale = 1.0f;
    public float sacleTime = 0.25f;
}
