/*
 * Recolors an extra image to match a button's state whenever Transition is called with a state
 * code. The image falls back to an Image on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 按钮的额外图片：随按钮状态变色，关闭后保持原色
/// </summary>
public class ButtonExtraImageProperty : MonoBehaviour
{
    public Image image;
    public Color normalColor = Color.white;
    public Color hoverColor = Color.white;
    public Color pressColor = Color.white;
    public Color disableColor = Color.gray;

    private void Awake()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
    }

    public void Transition(int state)
    {
        // Returns before changing anything while disabled or without an image, so the last color
        // set stays.
        if (!enabled || image == null)
        {
            return;
        }

        // Codes 1 and 3 share the hover color, and codes outside 0 to 4 leave the color unchanged.
        switch (state)
        {
            case 0:
                image.color = normalColor;
                break;
            case 1:
            case 3:
                image.color = hoverColor;
                break;
            case 2:
                image.color = pressColor;
                break;
            case 4:
                image.color = disableColor;
                break;
        }
    }
}
