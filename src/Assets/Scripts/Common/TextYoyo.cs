/*
 * On enable, starts a looping scale tween on the attached TextMeshProUGUI. A looping color tween
 * is added only when the two colors differ. Both go through UtilsClass helpers that store the
 * tween in the ref field passed to them. Disabling or destroying kills and clears both tweens, so
 * the next enable starts them fresh.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class TextYoyo : MonoBehaviour
{
    public TextMeshProUGUI text;
    public float time = 1f;
    public float startScale = 1f;
    public float endScale = 1.5f;
    public Color startColor;
    public Color endColor;
    public LoopType loopType = LoopType.Yoyo;
    private Tween scaleTween;
    private Tween colorTween;

    private void OnEnable()
    {
        // The text field is replaced with this GameObject's own component on every enable, so
        // whatever the inspector assigned is ignored.
        text = GetComponent<TextMeshProUGUI>();
        UtilsClass.UIScale(text.transform, ref scaleTween, startScale, endScale, time, loopType);
        if (startColor != endColor)
        {
            UtilsClass.UIColor(text, ref colorTween, startColor, endColor, time, loopType);
        }
    }

    private void OnDisable()
    {
        if (scaleTween != null)
        {
            // Kill(false) stops the tween without completing it, so the text keeps whatever scale
            // it had at that moment.
            scaleTween.Kill(false);
            scaleTween = null;
        }
        if (colorTween != null)
        {
            colorTween.Kill(false);
            colorTween = null;
        }
    }

    private void OnDestroy()
    {
        if (scaleTween != null)
        {
            scaleTween.Kill(false);
            scaleTween = null;
        }
        if (colorTween != null)
        {
            colorTween.Kill(false);
            colorTween = null;
        }
    }
}
