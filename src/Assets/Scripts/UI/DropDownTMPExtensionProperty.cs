/*
 * Inspector settings that DropDownTMPExtension copies in Awake: sound paths, label, hover colour
 * and material, and an optional select frame.
 */
using UnityEngine;

public class DropDownTMPExtensionProperty : MonoBehaviour
{
    public string hoverSound = "Button/Button_Hover";
    public string clickSound = "Button/Button_Select_3";
    public TMPro.TextMeshProUGUI text;
    public Color textHoverColor;
    public Material hoverMaterial;
    public GameObject selectFrame;
}
