/*
 * Shows a translated pilot line and hides it after showTime seconds, using an empty 0-to-1 tween
 * as a timer. A new line kills the previous timer, so each line gets the full time.
 */
using DG.Tweening;
using TMPro;

/// <summary>
/// 驾驶员独白，显示showTime秒后隐藏
/// </summary>
public class MonologuePanel : BasePanel, IHideIgnore
{
    public float showTime = 4f;
    private TextMeshProUGUI monologue;

    protected override void Awake()
    {
        base.Awake();
        monologue = GetController<TextMeshProUGUI>("Monologue");
    }

    public void ShowMonologue(string translated)
    {
        monologue.text = translated;
        tween?.Kill();
        float value = 0;
        tween = DOTween.To(() => value, end => value = end, 1, showTime).OnComplete(Hide);
    }
}
