/*
 * Holds the inspector-set data that ToggleExtension copies in its Awake: labels, sound paths,
 * scale, colours, hover material and an optional select frame.
 */
using TMPro;
using UnityEngine;

public class ToggleExtensionProperty : MonoBehaviour
{
    public TextMeshProUGUI text;
    public TextMeshProUGUI selectedText;
    public string hoverSound = "Button/Button_Hover";
    public string clickSound = "Button/Button_Select_3";
    public float hoverScale = 1;
    public float sacleTime = 0.25f;
    public Color textHoverColor;
    public Color textClickColor;
    public Material hoverMaterial;
    public GameObject selectFrame;
}
