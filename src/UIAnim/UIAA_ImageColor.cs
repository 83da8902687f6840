using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Tweens an Image's color between two set colors. The Image is cached in Awake. Show snaps to
/// color_1 and then lerps toward color_2. Hide lerps from color_2 back to color_1 over time *
/// hidetimescale.
/// </summary>
public class UIAA_ImageColor : BaseUIAnimAuto
{
    public Color color_1;
    public Color color_2;

    Image image;

    protected override void Awake()
    {
        base.Awake();

        image = GetComponent<Image>();
    }

    public override bool Show()
    {
        if (!base.Show())
        {
            return false;
        }

        float t = 0;

        image.color = color_1;
        showTween = DOTween.To(() => t, end => t = end, 1, time).SetDelay(showDelay).SetEase(ease).OnUpdate(() =>
        {
            // Color.Lerp blends each channel linearly, so at t = 0.5 the color is halfway between
            // the two.
            image.color = Color.Lerp(color_1, color_2, t);
        }).OnComplete(() =>
        {
            ShowEnd();
        });
        
        return true;
    }

    public override bool Hide()
    {
        if (!base.Hide())
        {
            return false;
        }

        float t = 0;

        hideTween = DOTween.To(() => t, end => t = end, 1, time * hidetimescale).SetDelay(hideDelay).SetEase(ease).OnUpdate(() =>
        {
            // Hide does not snap to color_2 first, so a hide that starts mid-show jumps to
            // color_2.
            image.color = Color.Lerp(color_2, color_1, t);
        }).OnComplete(() =>
        {
            HideEnd();
        });

        return true;
    }
}
