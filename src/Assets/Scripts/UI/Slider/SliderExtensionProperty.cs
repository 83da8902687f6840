/*
 * Inspector-set values for a slider's hover and click feedback: sound paths, text colour,
 * material, selection frame, hover scale and its duration.
 */
using TMPro;
using UnityEngine;

public class SliderExtensionProperty : MonoBehaviour
{
    public string hoverSound = "Button/Button_Hover";
    public string clickSound = "Button/Button_Select_3";
    public TextMeshProUGUI text;
    public Color textHoverColor;
    public Material hoverMaterial;
    public GameObject selectFrame;
    public float hoverScale = 1f;
    public float sacleTime = .25f;
}
