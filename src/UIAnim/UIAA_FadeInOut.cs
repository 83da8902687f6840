/*
 * Fades a CanvasGroup in and out. Each tween drives a local t from 0 to 1, and the update writes t
 * to alpha on Show and 1 - t on Hide. Hide runs over time * hidetimescale.
 */
using UnityEngine;
using DG.Tweening;

public class UIAA_FadeInOut : BaseUIAnimAuto
{
    public override bool Show()
    {
        if (!base.Show())
        {
            return false;
        }

        float t = 0;

        // Alpha starts at 0 right away, so the element stays invisible during showDelay.
        canvasGroup.alpha = t;
        showTween = DOTween.To(() => t, end => t = end, 1, time).SetDelay(showDelay).SetEase(ease).OnUpdate(() =>
        {
            canvasGroup.alpha = t;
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
            canvasGroup.alpha = (1 - t);
        }).OnComplete(() =>
        {
            HideEnd();
        });

        return true;
    }
}
