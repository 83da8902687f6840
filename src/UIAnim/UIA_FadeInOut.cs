/*
 * Fades a CanvasGroup's alpha in and out with linear tweens. Show always restarts from fully
 * transparent, while Hide fades from the current alpha, so a half-finished show fades out in
 * proportionally less time. ShowEnd and HideEnd run both when a tween completes and when it is
 * killed.
 */
using UnityEngine;
using DG.Tweening;

public class UIA_FadeInOut : BaseUIAnim
{
    public override bool Show()
    {
        if (!base.Show())
        {
            return false;
        }

        float t = 0;

        canvasGroup.alpha = 0;

        showTween = DOTween.To(() => t, end => t = end, 1, time)
            .SetEase(Ease.Linear)
            .SetDelay(showDelay)
            .OnUpdate(() =>
            {
                canvasGroup.alpha = t;
            }).OnComplete(() =>
            {
                ShowEnd();
            }).OnKill(() =>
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
        float cur = canvasGroup.alpha;
        // If the group is already invisible, the hide finishes at once without creating a
        // zero-length tween.
        if (cur == 0)
        {
            HideEnd();
            return true;
        }
        // Duration scales with the remaining alpha: with time 0.4 and alpha 0.5 it lasts 0.2
        // seconds, as t rises from 0 to cur and alpha = cur − t falls to 0.
        hideTween = DOTween.To(() => t, end => t = end, cur, time * cur)
            .SetEase(Ease.Linear)
            .SetDelay(hideDelay)
            .OnUpdate(() =>
            {
                canvasGroup.alpha = cur - t;
            }).OnComplete(() =>
            {
                HideEnd();
            }).OnKill(() =>
            {
                HideEnd();
            });

        return true;
    }
}
