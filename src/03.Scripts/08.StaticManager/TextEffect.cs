/*
 * Plays a scale tween on a separate effect text that first copies the source text's current
 * string, plus a colour tween when startColor and endColor differ. With auto set, each enable runs
 * the effect, after delay seconds through Invoke when delay is positive; TriggerOnce runs it by
 * hand. The tween handles are kept so disabling or destroying the object kills them.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TextEffect : MonoBehaviour
{
    public TextMeshProUGUI text;
    public float time = 1;
    public float startScale = 1;
    public float endScale = 1.5f;
    public Color startColor;
    public Color endColor;
    public bool auto = true;
    public Ease scaleEase = Ease.Linear;
    public Ease colorEase = Ease.Linear;
    public float delay;

    private Tween scaleTween;
    private Tween colorTween;
    public TextMeshProUGUI effect;

    private void OnEnable()
    {
        // Falls back to a TextMeshProUGUI on this object when no source text is assigned.
        if (text == null)
        {
            text = GetComponent<TextMeshProUGUI>();
        }

        if (!auto)
        {
            return;
        }

        if (delay > 0)
        {
            Invoke(nameof(Effect), delay);
        }
        else
        {
            Effect();
        }
    }

    public void TriggerOnce()
    {
        effect.text = text.text;

        Utils.UtilsClass.UIScale(effect.transform, ref scaleTween, startScale, endScale, time, scaleEase, true);

        if (startColor != endColor)
        {
            Utils.UtilsClass.UIColor(effect, ref colorTween, startColor, endColor, time, colorEase, false);
        }
    }

    void Effect()
    {
        // Skipped when the object itself is inactive, which covers a delayed call arriving after
        // the object was switched off.
        if (gameObject.activeSelf is false)
        {
            return;
        }

        effect.text = text.text;

        Utils.UtilsClass.UIRestartScale(effect.transform, ref scaleTween, startScale, endScale, time, scaleEase);

        if (startColor != endColor)
        {
            Utils.UtilsClass.UIRestartColor(effect, ref colorTween, startColor, endColor, time, colorEase);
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
