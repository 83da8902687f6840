/*
 * Shows one energy preview as a number or "?", a color set through PowerVisual, and an overflow
 * marker. It caches the last color it applied, so the visual is redrawn only when the color
 * changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 能量预览的显示，数值和颜色
/// </summary>
public class PowerPreview : MonoBehaviour
{
    public TextMeshProUGUI text;

    private PowerColor powerColor;
    
    public Image image;
    public Image frame;
    
    public GameObject overNumImage;

    private void Awake()
    {
        PowerVisual.SetVisual(image, frame, powerColor);
    }

    //[showPower]是否显示数字，[showColor]是否显示颜色
    public void Refresh(bool showPower, bool showColor, int power, PowerColor powerColor, bool overNum)
    {
        gameObject.SetActive(true);

        if (!showColor)
        {
            powerColor = PowerColor.None;
        }

        // The cached field is compared with the parameter, so SetVisual runs only on a real color
        // change; hidden colors arrive here as None.
        if (this.powerColor != powerColor)
        {
            PowerVisual.SetVisual(image, frame, powerColor);
            this.powerColor = powerColor;
        }

        if (!showPower)
        {
            // 能量未知，显示问号
            text.text = "?";
        }
        else
        {
            #region 下面赋值显示

            // Clamps into 1..Define.powerLimit; 0 shows as 1, and anything above the limit shows
            // the limit.
            if (power < 1) power = 1;
            if (power > Define.powerLimit) power = Define.powerLimit;

            text.text = power.ToString();

            #endregion
        }

        if (!overNum)
        {
            // 隐藏溢出提示
            overNumImage.SetActive(false);
        }
        else
        {
            overNumImage.SetActive(true);
        }
    }
    
}
