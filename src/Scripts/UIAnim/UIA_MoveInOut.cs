/*
 * Slides a UI element to its resting local position from an offset of targetPosOffset on Show, and
 * back to that offset on Hide, using DOTween. The resting position is captured on the first Show
 * and captured again whenever the changedResolution event fires; that listener is added in Awake
 * and removed in OnDestroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class UIA_MoveInOut : BaseUIAnim
{
    public Vector3 targetPosOffset;
    private Vector3 oriPos;
    private bool init;

    protected override void Awake()
    {
        base.Awake();

        Singleton<EventCenter>.Instance().AddEventListener(EventName.changedResolution, ResetOri);
    }

    private void OnDestroy()
    {
        Singleton<EventCenter>.Instance().RemoveEventListener(EventName.changedResolution, ResetOri);
    }

    private void ResetOri()
    {
        oriPos = transform.localPosition;
    }

    public override bool Show()
    {
        if (!base.Show())
        {
            return false;
        }

        // Captured only once, because later Shows start from the offset position and would
        // otherwise record it as the resting point.
        if (!init)
        {
            oriPos = transform.localPosition;
            init = true;
        }

        transform.localPosition = oriPos + targetPosOffset;
        // OnKill also calls ShowEnd, so a tween killed before it finishes still ends the show.
        showTween = transform.DOLocalMove(oriPos, time)
            .SetEase(ease)
            .SetDelay(showDelay)
            .OnComplete(() =>
            {
                ShowEnd();
            })
            .OnKill(() =>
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

        hideTween = transform.DOLocalMove(oriPos + targetPosOffset, time)
            .SetEase(ease)
            .SetDelay(hideDelay)
            .OnComplete(() =>
            {
                HideEnd();
            })
            .OnKill(() =>
            {
                HideEnd();
            });

        return true;
    }

    protected override void HideEnd()
    {
        base.HideEnd();
        // Before the first Show, oriPos is still Vector3.zero, so the reset is skipped to avoid
        // snapping the element to zero.
        if (init)
        {
            transform.localPosition = oriPos;
        }
    }
}
