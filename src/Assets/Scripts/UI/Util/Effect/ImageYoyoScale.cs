/*
 * Pulses an Image's scale between two vectors, and its colour when the two colours differ, looping
 * by loopType and optionally starting after delay. Start and stop follow the same enable, Invoke,
 * disable and destroy pattern as the move effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Image缩放效果
/// </summary>
public class ImageYoyoScale : MonoBehaviour
{
    public Image image;
    public float time = 1;
    public Vector3 startScale = Vector3.one;
    public Vector3 endScale = Vector3.one;
    public bool endReturnColor = true;
    public LoopType loopType = LoopType.Yoyo;
    public Color startColor;
    public Color endColor;
    public float delay;
    private Tween scaleTween;
    private Tween colorTween;

    private void OnEnable()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        if (delay > 0)
        {
            // The string must match the Effect method name. Effect returns early if the object was
            // deactivated before the delay ran out.
            Invoke("Effect", delay);
        }
        else
        {
            Effect();
        }
    }

    void Effect()
    {
        if (!gameObject.activeSelf)
            return;
        // The trailing false is passed to both scale and colour tweens. The public endReturnColor
        // field is not passed.
        UtilsClass.UIScale(image.transform, ref scaleTween, startScale, endScale, time, loopType, Ease.Linear, false);
        if (startColor != endColor)
        {
            UtilsClass.UIColor((MaskableGraphic)image, ref colorTween, startColor, endColor, time, loopType, Ease.Linear, false);
        }
    }
    private void OnDisable()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
            scaleTween = null;
        }
        if (colorTween != null)
        {
            colorTween.Kill();
            colorTween = null;
        }
    }

    private void OnDestroy()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill();
            scaleTween = null;
        }
        if (colorTween != null)
        {
            colorTween.Kill();
            colorTween = null;
        }
    }

}
