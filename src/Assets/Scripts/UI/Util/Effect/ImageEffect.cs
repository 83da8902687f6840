/*
 * Plays a pulse on a UI Image: a copy named "ImageEffect" is placed under the image and scales and
 * optionally fades from start to end values. OnEnable finds or creates the copy and starts the
 * tweens through UtilsClass. Update then shows the copy only while the linked selectable is
 * interactable. OnDisable kills both tweens and hides the copy, and OnDestroy kills them and
 * destroys the copy's GameObject.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class ImageEffect : MonoBehaviour
{
    public Image image;
    public Image effect;
    public float time = 1;
    public float startScale = 1;
    public float endScale = 1.5f;
    public Ease scaleEase = Ease.Linear;
    public Ease colorEase = Ease.Linear;
    public Color startColor;
    public Color endColor;
    public float delay;
    private Tween scaleTween;
    private Tween colorTween;
    /// <summary>
    /// Optional. When it is null, Update never hides the effect.
    /// </summary>
    public Selectable selectable;
    private void OnEnable()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        if (effect == null)
        {
            CreateEffect();
        }
        else
        {
            effect.gameObject.SetActive(true);
        }
        Effect();
    }
    private void Update()
    {
        if (selectable != null && effect != null)
        {
            if (selectable.IsInteractable())
            {
                effect.gameObject.SetActive(true);
            }
            else
            {
                effect.gameObject.SetActive(false);
            }
        }
    }

    void Effect()
    {
        if (!gameObject.activeSelf)
            return;
        // The colour tween is skipped when start and end colours are equal, so by default (both
        // zero colours) only scale animates.
        UtilsClass.UIRestartScale(effect.transform, ref scaleTween, startScale, endScale, time, scaleEase,delay);
        if (startColor != endColor)
        {
            UtilsClass.UIRestartColor((MaskableGraphic)effect, ref colorTween, startColor, endColor, time, colorEase,delay);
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
        if (effect != null)
            effect.gameObject.SetActive(false);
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
        if (effect != null)
            Destroy(effect.gameObject);
    }

    public void CreateEffect()
    {
        // The copy takes the source image's sprite and colour. SetParent with false keeps its
        // local values, and the scale is then reset to one so the tween starts from a known size.
        effect = Singleton<ResourcesManager>.Instance().Load<GameObject>(FilePath.imageEffect).GetComponent<Image>();
        effect.sprite = image.sprite;
        effect.color = image.color;
        effect.name = "ImageEffect";
        effect.transform.SetParent(image.transform, false);
        effect.transform.localScale = Vector3.one;
    }
}
