/*
 * Holds per-button inspector settings: hover and click sound keys, text colors, hover material,
 * selection frame, and hover scale with its duration. The class has no behavior of its own.
 */
using TMPro;
using UnityEngine;

public class ButtonExtensionProperty : MonoBehaviour
{
    public string hoverSound = "Button/Button_Hover";
    public string clickSound = "Button/Button_Select_3";
    public TextMeshProUGUI text;
    public Color textHoverColor;
    public Color textButtonDownColor;
    public Color textDisableColor;
    public Material hoverMaterial;
    public GameObject selectFrame;

    public float hoverScale = 1.0f;
    public float sacleTime = 0.25f;
}
