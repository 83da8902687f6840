/*
 * Moves a UI Image back and forth by an offset and can also animate its colour, optionally after a
 * delay. OnEnable either starts Effect at once or schedules it with Invoke, and both tweens are
 * killed on disable or destroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Utils;

/// <summary>
/// Image移动效果
/// </summary>
public class ImageMoveYoyo : MonoBehaviour
{
    public Image image;
    public Vector3 offset;
    public float time = 1;
    public bool endSetColor = true;
    public LoopType loopType = LoopType.Yoyo;
    public Color startColor;
    public Color endColor;
    public float delay;
    private Tween moveTween;
    private Tween colorTween;
    private void OnEnable()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        if (delay > 0)
        {
            // Invoke finds the method by its string name, so renaming Effect breaks the delayed
            // start silently.
            Invoke("Effect", delay);
        }
        else
        {
            Effect();
        }
    }

    void Effect()
    {
        // Guards the delayed call: if the object was deactivated during the delay, nothing is
        // started.
        if (!gameObject.activeSelf)
            return;
        Vector3 targetVector3 = offset;
        // Under a "WorldUI" layer the offset is treated as pixels and scaled to world units. For
        // example, an offset of (0, 20, 0) becomes (0, 0.2, 0).
        if (UtilsClass.CheckFahterHasLayer(image.transform, "WorldUI"))
        {
            targetVector3 = offset * 0.01f;
        }
        UtilsClass.UIMove(image.transform, ref moveTween, targetVector3, time, loopType, Ease.Linear);
        if (startColor != endColor)
        {
            UtilsClass.UIColor((MaskableGraphic)image, ref colorTween, startColor, endColor, time, loopType,Ease.Linear, endSetColor);
        }
    }

    private void OnDisable()
    {
        if (moveTween != null)
        {
            moveTween.Kill();
            moveTween = null;
        }
        if (colorTween != null)
        {
            colorTween.Kill();
            colorTween = null;
        }
    }

    private void OnDestroy()
    {
        if (moveTween != null)
        {
            moveTween.Kill();
            moveTween = null;
        }
        if (colorTween != null)
        {
            colorTween.Kill();
            colorTween = null;
        }
    }
}
