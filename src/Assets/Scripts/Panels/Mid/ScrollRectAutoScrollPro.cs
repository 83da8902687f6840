/*
 * Scrolls a vertical ScrollRect so that a target inside its content sits in the middle of the
 * viewport, clamped at the two ends.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 竖直滚动列表自动滚动到目标
/// </summary>
[RequireComponent(typeof(ScrollRect))]
public class ScrollRectAutoScrollPro : MonoBehaviour
{
    private ScrollRect scrollRect;

    private void Awake()
    {
        scrollRect = GetComponent<ScrollRect>();
    }

    public void ScrollToTarget(GameObject target)
    {
        RectTransform content = scrollRect.content;
        // Falls back to the ScrollRect's own rect when no viewport is assigned.
        RectTransform viewport = scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)scrollRect.transform;
        float scrollHeight = content.rect.height - viewport.rect.height;
        // Content that is no taller than the viewport has nothing to scroll, and dividing by this
        // height would fail.
        if (scrollHeight <= 0)
        {
            return;
        }
        //目标在content中距顶部的距离，使目标居于视口中间
        float top = content.rect.yMax - content.InverseTransformPoint(target.transform.position).y;
        // Normalized 1 is the top. With content 1000, viewport 400 and top 500, (500 - 200) / 600
        // = 0.5, so the position is 0.5.
        scrollRect.verticalNormalizedPosition = 1 - Mathf.Clamp01((top - viewport.rect.height / 2) / scrollHeight);
    }
}
