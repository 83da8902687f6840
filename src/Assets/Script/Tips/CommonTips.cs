/*
 * Places a localized text tip beside a target. Init sets the width, the direction and the rect
 * used for sizing. Refresh or RefreshTranslated sets the text and moves the tip onto the target.
 * Show then waits one frame, offsets the tip toward showDir and clamps it to the UI area.
 */
using System.Collections;
using Lean.Localization;
using TMPro;
using UnityEngine;

/// <summary>
/// 通用文字提示，显示在目标的showDir方向
/// </summary>
public class CommonTips : BasePanel, IHideIgnore
{
    private TextMeshProUGUI des;
    private RectTransform rect;
    private RectTransform targetRect;
    private ShowDir showDir;

    protected override void Awake()
    {
        base.Awake();
        des = GetController<TextMeshProUGUI>("Des");
        rect = GetComponent<RectTransform>();
    }

    public void Init(float width, ShowDir showDir, RectTransform target)
    {
        this.showDir = showDir;
        targetRect = target;
        rect.sizeDelta = new Vector2(width, rect.sizeDelta.y);
    }

    public void Refresh(Transform target, ShowDir showDir, string des)
    {
        // Refresh treats des as a localization key; RefreshTranslated expects text that is already
        // translated.
        RefreshTranslated(target, showDir, LeanLocalization.GetTranslationText(des));
    }

    public void RefreshTranslated(Transform target, ShowDir showDir, string des)
    {
        this.showDir = showDir;
        this.des.text = des;
        // The tip starts centered on the target, and Limit adds the side offset later.
        transform.position = target.position;
    }

    public override void Show()
    {
        base.Show();
        StartCoroutine(Limit());
    }

    private IEnumerator Limit()
    {
        // Waiting for the end of the frame lets this frame's size changes settle before sizes are
        // read.
        yield return StaticTool.waitForEndOfFrame;
        Vector3 offset = Vector3.zero;
        // Without a target from Init, the offset uses only half of the tip's own size.
        Vector2 targetSize = targetRect != null ? targetRect.sizeDelta : Vector2.zero;
        switch (showDir)
        {
            case ShowDir.left:
                // Half of both widths makes the edges meet. A 100-wide target and a 200-wide tip
                // give an offset of 150 to the left.
                offset = Vector3.left * (targetSize.x + rect.sizeDelta.x) / 2;
                break;
            case ShowDir.right:
                offset = Vector3.right * (targetSize.x + rect.sizeDelta.x) / 2;
                break;
            case ShowDir.up:
                offset = Vector3.up * (targetSize.y + rect.sizeDelta.y) / 2;
                break;
            case ShowDir.down:
                offset = Vector3.down * (targetSize.y + rect.sizeDelta.y) / 2;
                break;
        }
        // Z is reset to 0 so the tip stays on the canvas plane.
        rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y, 0) + offset;
        // Clamping runs last, so the offset position is pulled back inside the UI area if it
        // spills out.
        Singleton<UIManager>.Instance().UIAreaLimit(this);
    }
}
