/*
 * Runs every frame, in edit mode as well. It sums the widths of the listed parts plus half the
 * center part's width. When that total changes, it sets this RectTransform's width to 960 minus
 * the total and forces the parent layout to rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UICenterLineWidthAdjust : MonoBehaviour
{
    public List<RectTransform> otherParts = new List<RectTransform>();
    public RectTransform centerPart;
    private float total;
    private RectTransform rect;
    private RectTransform fatherRect;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
        fatherRect = transform.parent.GetComponent<RectTransform>();
    }

    private void Update()
    {
        Refresh();
    }

    private float lastTotal;

    private void OnEnable()
    {
        // fatherRect is set in Awake, which Unity runs before the first OnEnable.
        LayoutRebuilder.ForceRebuildLayoutImmediate(fatherRect);
    }

    private void Refresh()
    {
        total = 0;
        foreach (RectTransform part in otherParts)
        {
            total += part.rect.width;
        }
        if (centerPart != null)
        {
            total += centerPart.rect.width / 2;
        }
        // Comparing with lastTotal skips the resize and rebuild when nothing moved. For example,
        // parts of 200 and 100 with an 80-wide center give 340, so the width becomes 960 - 340 =
        // 620.
        if (lastTotal == total)
        {
            return;
        }
        lastTotal = total;
        rect.sizeDelta = new Vector2(1920 / 2 - total, rect.sizeDelta.y);
        LayoutRebuilder.ForceRebuildLayoutImmediate(fatherRect);
    }
}
