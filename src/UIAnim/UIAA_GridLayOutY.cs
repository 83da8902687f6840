/*
 * Animates the vertical spacing of a GridLayoutGroup. Show tweens it from startY to endY, and Hide
 * tweens it from endY back to startY over time * hidetimescale. The horizontal spacing is kept
 * each step. For example, with startY 40 and endY 0, the rows close up from 40 to 0 on show.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIAA_GridLayOutY : BaseUIAnimAuto
{
    public int startY;
    public int endY = 0;

    public GridLayoutGroup gridLayoutGroup;

    protected override void OnEnable()
    {
        base.OnEnable();

        // This lookup runs after base.OnEnable, so Show and Hide also fetch the grid themselves
        // instead of depending on this.
        if (gridLayoutGroup == null)
        {
            gridLayoutGroup = GetComponent<GridLayoutGroup>();
        }

        // Spacing snaps to startY on every enable, so each show starts from the same spread.
        gridLayoutGroup.spacing = new Vector2(gridLayoutGroup.spacing.x, startY);
    }

    public override bool Show()
    {
        if (!base.Show())
        {
            return false;
        }

        
        if (gridLayoutGroup == null)
        {
            gridLayoutGroup = GetComponent<GridLayoutGroup>();
        }

        float t = startY;

        showTween = DOTween.To(() => t, end => t = end, endY, time).SetDelay(showDelay).SetEase(ease).OnUpdate(() =>
        {
            gridLayoutGroup.spacing = new Vector2(gridLayoutGroup.spacing.x, t);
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

        if (gridLayoutGroup == null)
        {
            gridLayoutGroup = GetComponent<GridLayoutGroup>();
        }

        float t = endY;

        hideTween = DOTween.To(() => t, end => t = end, startY, time * hidetimescale).SetDelay(hideDelay).SetEase(ease).OnUpdate(() =>
        {
            gridLayoutGroup.spacing = new Vector2(gridLayoutGroup.spacing.x, t);
        }).OnComplete(() =>
        {
            HideEnd();
        });

        return true;
    }
}
